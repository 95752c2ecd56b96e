/*
 * Runs a document import behind a modal progress view. ImportDocument subscribes to the importer's
 * progress and completion events, starts the import, then blocks in the view's Show until the
 * completion handler closes the view. On success that handler replaces the current document with
 * the imported one. The outcome it stores in m_succeeded is returned after the handlers are
 * detached, and Cancel forwards to the importer of the latest import.
 */
using System;
using BelsaVan.Model;
using System.Threading;
using System.IO;

namespace BelsaVan.Presenter
{
  public class ImportPresenter
  {
    private IImportView m_view;
    private Importer m_importer;

    // result of the import
    private bool m_succeeded;

    #region Constructors

    public ImportPresenter(IImportView view)
    {
      m_view = view;

      // Registers this presenter with the view so the view can reach it.
      m_view.Presenter = this;
    }

    #endregion Constructors

    #region Public methods

    public bool ImportDocument(string filePath, Importer importer)
    {
      m_importer = importer;

      // A DummyImporter stands for a file type that no importer knows.
      if (m_importer is DummyImporter)
      {
        m_view.NotifyFileFormatNotSupported();
        return false;
      }

      m_view.FileName = Path.GetFileName(filePath);

      // Handlers are attached before Import starts so that events raised while it runs reach this
      // presenter.
      m_importer.OnImportProgressChanged += OnImportProgressChangedEvent;
      m_importer.OnImportComplete += OnImportCompleteEvent;

      // start import
      m_importer.Import(filePath);

      // view will block here
      m_view.CancelCommandEnabled = true;
      // Show returns only after OnImportCompleteEvent calls m_view.Close, so m_succeeded has been
      // set by the time it is read below.
      m_view.Show();
      // view is closed

      m_importer.OnImportProgressChanged -= OnImportProgressChangedEvent;
      m_importer.OnImportComplete -= OnImportCompleteEvent;

      return m_succeeded;
    }

    public void Cancel()
    {
      if (m_importer != null)
      {
        m_importer.Cancel();
      }
    }

    #endregion Public methods

    #region Protected methods

    protected void OnImportProgressChangedEvent(Importer.ImportProgressChangedEventArgs eventArgs)
    {
      if (eventArgs.Max != 0)
      {
        // Scales importer progress to 0..95 so that 100 is shown only on success; for example, 30
        // of 60 gives 95*30/60 = 47 by integer division. A Max of 0 is skipped to avoid dividing
        // by zero.
        m_view.Progress = 95 * eventArgs.Current / eventArgs.Max;
      }
    }

    protected void OnImportCompleteEvent(Importer.ImportCompleteEventArgs eventArgs)
    {
      switch (eventArgs.Result)
      {
        case Importer.ImportCompleteEventArgs.ImportResult.Success:
          m_view.CancelCommandEnabled = false;

          // The previous current document is closed before the imported one replaces it.
          Document.CurrentDocument.Close();
          Document.CurrentDocument = eventArgs.ImportedDocument;
          m_view.Progress = 100;
          // Keeps the 100 percent progress on screen for 500 ms before the view is closed below.
          Thread.Sleep(500);

          m_succeeded = true;
          break;
        case Importer.ImportCompleteEventArgs.ImportResult.Cancelled:
          m_succeeded = false;
          break;
        case Importer.ImportCompleteEventArgs.ImportResult.Failure:
          m_view.NotifyImportingFailed(eventArgs.ErrorMessage);
          m_succeeded = false;
          break;
      }

      // The view is closed for every result, which lets ImportDocument continue past Show.
      m_view.Close();
    }

    #endregion Protected methods
  }
}
