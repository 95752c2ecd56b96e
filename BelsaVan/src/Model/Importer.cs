/*
 * Runs an import on a BackgroundWorker and fills a Document that the caller already holds. Import
 * creates the document, passes it to the worker as its argument and returns it at once, and DoWork
 * hands it to the subclass's ImportImplementation. Worker progress and completion are relayed
 * through OnImportProgressChanged and OnImportComplete; only a Success result carries the document
 * back. GetImporter picks a registered importer by matching the file extension against each one's
 * FileExtensions. Subclasses set the display name and extensions and may poll IsCancelRequested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;

using BelsaVan.Model;


namespace BelsaVan.Model
{
	public abstract class Importer
	{
		private static DummyImporter m_DummyImporter = new DummyImporter();
		/// <summary>
		/// Searched in this order by GetImporter, so the first importer listing an extension wins.
		/// </summary>
		private static IList<Importer> m_Importers = new Importer[] 
			{new TextImporter(),new PdfImporter(),new RtfImporter(), new ImageImporter()};

		#region ImportProgress Event Definition
		public class ImportProgressChangedEventArgs : EventArgs
		{
			public int Current;
			public int Max;

			public ImportProgressChangedEventArgs(
				int current,
				int max
			)
			{
				this.Current = current;
				this.Max = max;
			}
		}

		public delegate void ImportProgressChangedEvent(
			ImportProgressChangedEventArgs eventArgs
		);

		private ImportProgressChangedEvent m_onImportProgressChanged;

		public event ImportProgressChangedEvent OnImportProgressChanged
		{
			add
			{
				m_onImportProgressChanged += value;
			}

			remove
			{
				m_onImportProgressChanged -= value;
			}
		}
		#endregion

		#region ImportComplete Event Definition
		/// <summary>
		/// ImportedDocument is null for Failure and Cancelled, and ErrorMessage is empty unless the
		/// result is Failure.
		/// </summary>
		public class ImportCompleteEventArgs : EventArgs
		{
			public enum ImportResult
			{
				Success,
				Cancelled,
				Failure
			}

			public ImportResult Result;
			public string ErrorMessage;
			public Document ImportedDocument;

			public ImportCompleteEventArgs(
				ImportResult result,
				Document document,
				string errorMessage
			)
			{
				this.Result = result;
				this.ImportedDocument = document;
				this.ErrorMessage = errorMessage;
			}

			public ImportCompleteEventArgs(
				Document document
			)
				: this(ImportResult.Success, document, "")
			{
			}

			public ImportCompleteEventArgs(
				ImportResult result
			)
				: this(result, null, "")
			{
			}
		}

		public delegate void ImportCompleteEvent(
			ImportCompleteEventArgs eventArgs
		);

		private ImportCompleteEvent m_importComplete;

		public event ImportCompleteEvent OnImportComplete
		{
			add
			{
				m_importComplete += value;
			}

			remove
			{
                m_importComplete -= value;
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
		public static IList<Importer> Importers
		{
			get
			{
				return m_Importers;
			}
		}

		/// <summary>
		/// FileInfo.Extension includes the dot, so "Notes.RTF" gives ".rtf", which equals "." +
		/// "RTF" lowered. A path with no match, or no extension, gets a new DummyImporter on each
		/// call. FileInfo throws on a null or empty path.
		/// </summary>
		public static Importer GetImporter(
			string filePath
		)
		{
			FileInfo info = new FileInfo(filePath);
			for (int i = 0; i < m_Importers.Count; i++)
			{
				// The base leaves m_fileExtensions null, so every registered importer must set it
				// in its constructor.
				for (int j = 0; j < m_Importers[i].FileExtensions.Length; j++)
				{
					if (info.Extension.ToLower()
						== "." + m_Importers[i].FileExtensions[j].ToLower())
					{
						return m_Importers[i];
					}
				}
			}
		    return new DummyImporter();
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Wires this instance's own worker once; a second Import while it is busy makes
		/// RunWorkerAsync throw.
		/// </summary>
		public Importer()
		{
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

        /// <summary>
        /// DoWork always sets e.Result, so the cast finds an ImportCompleteEventArgs; started from
        /// a UI thread, this runs on that thread.
        /// </summary>
        private void Complete(
            object sender,
            RunWorkerCompletedEventArgs e
        )
        {
            if (m_importComplete != null)
            {
                m_importComplete((ImportCompleteEventArgs)e.Result);
            }
        }

		#region BackgroundWorker Event Handlers
		private void ProgressChanged(
			object sender,
			ProgressChangedEventArgs e
		)
		{
			if (m_onImportProgressChanged != null)
			{
				m_onImportProgressChanged(
					new ImportProgressChangedEventArgs(e.ProgressPercentage, 100)
				);
			}
		}

		/// <summary>
		/// Runs on the worker thread; the argument is the document that Import already returned to
		/// the caller.
		/// </summary>
		private void DoWork(
			object sender,
			DoWorkEventArgs e
		)
		{
		    Document document = (Document) e.Argument;

			try
			{

				this.ImportImplementation(m_filePath, document);
				// Success carries the same instance the caller holds, now filled by the importer.
				e.Result = new ImportCompleteEventArgs(document);
			}
			catch (Exception exception)
			{
				e.Result = new ImportCompleteEventArgs(
					ImportCompleteEventArgs.ImportResult.Failure,
					null,
					exception.Message
				);
			}

			// Checked last, so a pending cancel replaces both success and failure and drops the
			// document from the result.
			if (m_backgroundWorker.CancellationPending)
			{
				e.Result = new ImportCompleteEventArgs(
					ImportCompleteEventArgs.ImportResult.Cancelled
				);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The returned document is still being filled on the worker thread; treat it as complete
		/// only after OnImportComplete reports Success.
		/// </summary>
		public Document Import(
			string filePath
		)
		{
			m_filePath = filePath;
		    Document resultDocument = Document.Create();
		    m_backgroundWorker.RunWorkerAsync(resultDocument);
		    return resultDocument;
		}

		public void Cancel()
		{
			m_backgroundWorker.CancelAsync();
		}
		#endregion

		#region Protected Methods
		protected abstract void ImportImplementation(
			string filePath,
		    Document document
		);

		protected void ReportProgress(
			int percentage
		)
		{
			m_backgroundWorker.ReportProgress(percentage);
		}

		/// <summary>
		/// Subclasses must poll this themselves, because Cancel only sets the flag.
		/// </summary>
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
