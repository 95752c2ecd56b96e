using System;
using System.IO;

namespace Logger
{
	/// <summary>
	/// The program's one logger. Messages go to BelsaVan.log in the user's temporary folder.
	/// </summary>
	class Logger
	{
		private static Logger s_instance;

		private ILogger m_logger;

		public static Logger Instance
		{
			get
			{
				if (s_instance == null)
					s_instance = new Logger(new FileLogger(Path.Combine(Path.GetTempPath(), "BelsaVan.log")));
				return s_instance;
			}
		}

		private Logger(ILogger logger)
		{
			m_logger = logger;
		}

		/// <summary>
		/// Finalizers log too; at shutdown the log file may already be closed, and the message is
		/// then dropped.
		/// </summary>
		public void AddLogMessage(string message)
		{
			lock (this)
			{
				try
				{
					m_logger.ProcessLogMessage(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
				}
				catch (ObjectDisposedException)
				{
				}
			}
		}
	}
}
