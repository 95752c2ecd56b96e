/*
 * Runs an export on a BackgroundWorker so that the caller is not blocked. A subclass supplies
 * ExportImplementation and, while it writes, calls ReportProgress and polls IsCancelRequested. The
 * worker's progress and completion events are turned into this class's own OnExportProgressChanged
 * and OnExportComplete events. Export stores the path and then starts the worker, and Cancel only
 * raises the pending flag. GetExporter hands back the shared dummy exporter for any path, while
 * Exporters lists the text, HTML and RTF exporters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using BelsaVan.Model;


namespace BelsaVan.Model
{
	public abstract class Exporter
	{
		private static DummyExporter m_dummyExporter = new DummyExporter();

		private static TextExporter m_textExporter = new TextExporter();
		private static HtmlExporter m_htmlExporter = new HtmlExporter();
		private static RtfExporter m_rtfExporter = new RtfExporter();

		/// <summary>
		/// Formats offered to callers; the dummy exporter is kept apart and is not in this list.
		/// </summary>
		private static IList<Exporter> m_Exporters = new Exporter[]
		{
			m_textExporter,
			m_htmlExporter,
			m_rtfExporter
		};

		#region ExportProgress Event Definition
		/// <summary>
		/// ProgressChanged always sets Max to 100, so Current is a percentage.
		/// </summary>
		public class ExportProgressChangedEventArgs : EventArgs
		{
			public int Current;
			public int Max;

			public ExportProgressChangedEventArgs(
				int current,
				int max
			)
			{
				this.Current = current;
				this.Max = max;
			}
		}

		public delegate void ExportProgressChangedEvent(
			ExportProgressChangedEventArgs eventArgs
		);

		private ExportProgressChangedEvent m_onExportProgressChanged;

		/// <summary>
		/// The explicit accessors only combine handlers into the private delegate, which the worker
		/// handlers test for null before raising.
		/// </summary>
		public event ExportProgressChangedEvent OnExportProgressChanged
		{
			add
			{
				m_onExportProgressChanged += value;
			}

			remove
			{
				m_onExportProgressChanged -= value;
			}
		}
		#endregion

		#region ExportComplete Events Definition
		/// <summary>
		/// ErrorMessage holds the exception message only for Failure; the other constructors leave
		/// it as an empty string.
		/// </summary>
		public class ExportCompleteEventArgs : EventArgs
		{
			public enum ExportResult
			{
				Success,
				Failure,
				Cancelled
			}

			public ExportResult Result;
			public string ErrorMessage;

			public ExportCompleteEventArgs(
				ExportResult result,
				string errorMessage
			)
			{
				this.Result = result;
				this.ErrorMessage = errorMessage;
			}

			public ExportCompleteEventArgs()
				: this(ExportResult.Success, "")
			{
			}

			public ExportCompleteEventArgs(
				ExportResult result
			)
				: this(result, "")
			{
			}
		}

		public delegate void ExportCompleteEvent(
			ExportCompleteEventArgs eventArgs
		);

		private ExportCompleteEvent m_exportComplete;

		public event ExportCompleteEvent OnExportComplete
		{
			add
			{
				m_exportComplete += value;
			}

			remove
			{
				m_exportComplete -= value;
			}
		}
		#endregion

		#region BackgroundWorker
		private BackgroundWorker m_backgroundWorker;
		#endregion

		private string m_filePath;

		protected string m_displayName;
		protected string[] m_fileExtensions;

		#region Static Methods
		public static IList<Exporter> Exporters
		{
			get
			{
				return m_Exporters;
			}
		}

		public static Exporter GetExporter(
			string filePath
		)
		{
            // Returns the same shared dummy instance whatever the path is.
            return m_dummyExporter;
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Each exporter instance owns one worker, wired here once. Calling Export again while that
		/// worker is still busy makes RunWorkerAsync throw InvalidOperationException.
		/// </summary>
		protected Exporter(
			string displayName,
			params string[] fileExtensions
		)
		{
			m_displayName = displayName;
			m_fileExtensions = fileExtensions;

			m_backgroundWorker = new BackgroundWorker();

			m_backgroundWorker.WorkerReportsProgress = true;
			m_backgroundWorker.WorkerSupportsCancellation = true;

			m_backgroundWorker.DoWork +=
				new DoWorkEventHandler(this.DoWork);

			m_backgroundWorker.ProgressChanged +=
				new ProgressChangedEventHandler(this.ProgressChanged);

			m_backgroundWorker.RunWorkerCompleted +=
				new RunWorkerCompletedEventHandler(this.Complete);
		}
		#endregion

		#region BackgroundWorker Event Handlers
		/// <summary>
		/// DoWork catches every exception and always sets e.Result, so the cast finds an
		/// ExportCompleteEventArgs. If Export was called from a UI thread, this handler runs on
		/// that thread.
		/// </summary>
		private void Complete(
			object sender,
			RunWorkerCompletedEventArgs e
		)
		{
			if (m_exportComplete != null)
			{
				m_exportComplete((ExportCompleteEventArgs)e.Result);
			}
		}

		private void ProgressChanged(
			object sender,
			ProgressChangedEventArgs e
		)
		{
			if (m_onExportProgressChanged != null)
			{
				// Workers pass a percentage, so it is reported against a fixed maximum of 100.
				m_onExportProgressChanged(
					new ExportProgressChangedEventArgs(e.ProgressPercentage, 100)
				);
			}
		}

		/// <summary>
		/// Runs on the worker thread and turns any exception into a Failure result instead of
		/// letting it reach e.Error.
		/// </summary>
		private void DoWork(
			object sender,
			DoWorkEventArgs e
		)
		{
			try
			{
				this.ExportImplementation(m_filePath);

				e.Result = new ExportCompleteEventArgs();
			}
			catch (Exception exception)
			{
				e.Result = new ExportCompleteEventArgs(
					ExportCompleteEventArgs.ExportResult.Failure,
					exception.Message
				);
			}

			// Checked after the try, so a pending cancel replaces either outcome; an export that
			// threw after Cancel still reports Cancelled.
			if (m_backgroundWorker.CancellationPending)
			{
				e.Result = new ExportCompleteEventArgs(
					ExportCompleteEventArgs.ExportResult.Cancelled
				);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The path must be stored before the worker starts because DoWork reads m_filePath instead
		/// of a worker argument.
		/// </summary>
		public void Export(
			string filePath
		)
		{
			m_filePath = filePath;
			m_backgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Only sets CancellationPending; the export stops early only if ExportImplementation polls
		/// IsCancelRequested.
		/// </summary>
		public void Cancel()
		{
			m_backgroundWorker.CancelAsync();
		}
		#endregion

		#region Protected Methods
		protected abstract void ExportImplementation(
			string filePath
		);

		/// <summary>
		/// Valid only because the constructor set WorkerReportsProgress; call it from inside
		/// ExportImplementation.
		/// </summary>
		protected void ReportProgress(
			int percentage
		)
		{
			m_backgroundWorker.ReportProgress(percentage);
		}

		protected bool IsCancelRequested
		{
			get
			{
				return m_backgroundWorker.CancellationPending;
			}
		}
		#endregion

		#region Public Properties
		public string FilePath
		{
			get
			{
				return m_filePath;
			}
		}

		public string DisplayName
		{
			get
			{
				return m_displayName;
			}
		}

		public string[] FileExtensions
		{
			get
			{
				return m_fileExtensions;
			}
		}
		#endregion
	}
}
