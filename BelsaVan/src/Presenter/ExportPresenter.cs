using BelsaVan.Model;

namespace BelsaVan.Presenter
{
	///<summary>Presenter to handle exporting of document.</summary>
	public class ExportPresenter
	{
		private IExportView m_view;
		private Exporter m_exporter;
		private bool m_success;

		///<summary>Constructor.</summary>
		///<param name="view">View itself.</param>
		public ExportPresenter(IExportView view)
		{
			m_view = view;
			m_view.Presenter = this;
		}

		///<summary>
		///Export related document to a file.
		///</summary>
		///<param name="filePath">File path.</param>
		public bool ExportDocument(string filePath, Exporter exporter)
		{
			// Only the last exporter is held, so Cancel acts on the export started most recently.
			m_exporter = exporter;

			m_view.FileName = System.IO.Path.GetFileName(filePath);
			m_exporter.OnExportProgressChanged += OnExportProgressChangedEvent;
			m_exporter.OnExportComplete += OnExportCompleteEvent;

			// Handlers are attached before Export so no progress or completion event from it is
			// missed.
			m_exporter.Export(filePath);

			// Show returns only after the view closes; OnExportCompleteEvent calls Close, so
			// m_success is final by the time it is returned.
			m_view.Show();

			// Detaching lets the same exporter be passed in again without handlers stacking up.
			m_exporter.OnExportProgressChanged -= OnExportProgressChangedEvent;
			m_exporter.OnExportComplete -= OnExportCompleteEvent;
			return m_success;
		}

		public void Cancel()
		{
			if (m_exporter != null)
				m_exporter.Cancel();
		}

		///<summary>
		///Receives export progress change notifications.
		///</summary>
		///<param name="eventArgs">Event args.</param>
		protected void OnExportProgressChangedEvent(Exporter.ExportProgressChangedEventArgs eventArgs)
		{
			// A Max of zero would divide by zero; e.g. Current 3 and Max 12 give 25 percent.
			if (eventArgs.Max != 0)
				m_view.Progress = 100 * eventArgs.Current / eventArgs.Max;
		}

		///<summary>
		///Receives export complete notifications.
		///</summary>
		///<param name="eventArgs">Event args.</param>
		protected void OnExportCompleteEvent(Exporter.ExportCompleteEventArgs eventArgs)
		{
			switch (eventArgs.Result)
			{
				case Exporter.ExportCompleteEventArgs.ExportResult.Success:
					m_success = true;
					break;
				case Exporter.ExportCompleteEventArgs.ExportResult.Cancelled:
					m_success = false;
					break;
				case Exporter.ExportCompleteEventArgs.ExportResult.Failure:
					m_view.NotifyExportingFailed(eventArgs.ErrorMessage);
					m_success = false;
					break;
			}

			// The view closes on every result, including cancel and failure.
			m_view.Close();
		}
	} // class ExportPresenter
} // namespace BelsaVan.Presenter
