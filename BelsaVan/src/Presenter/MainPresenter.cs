/*
 * Mediates between an IMainView and the shared static Document.CurrentDocument, the
 * ScanAndReadManager singleton and the PageStack singleton, turning view commands into document
 * edits, searches and scans and pushing results back to the view. Start must run after
 * construction to subscribe to settings, document-replacement and scanner events and to install
 * the first document; CloseApplication removes most of those subscriptions again. A single-page
 * scan runs ScanPageAndAppend, then progress events, then OnScanAndReadComplete, which appends the
 * page. A stack scan runs StartScanStack, then the stack-complete handler asks the view what to
 * do, and StartRecognizeStack starts a loop in which each RecognizePageComplete event adds a page
 * and starts the next image. All these paths share m_applicationState, which every transition
 * reports through UpdateApplicationStateOutput.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BelsaVan.Model;
using BelsaVan.Properties;

namespace BelsaVan.Presenter
{
    public class MainPresenter
    {
        #region Enums

        /// <summary>
        /// States shown to the view: None until Start finishes; Scanning and Recognizing are set by
        /// the single-page progress handler; ScanningStack and RecognizingStack are set by
        /// StartScanStack and StartRecognizeStack; every flow returns to Ready when it ends.
        /// </summary>
        public enum ApplicationState
        {
            None,
            Ready,
            Scanning,
            Recognizing,
            ScanningStack,
            RecognizingStack
        }

        /// <summary>
        /// Answer returned by AskForStackDisposition after a stack scan; the stack-complete handler
        /// maps each value to clearing, idling, recognizing or scanning again.
        /// </summary>
        public enum StackDisposition
        {
            ScanMore,
            Recognize,
            DoNothing,
            Clear
        }

        /// <summary>
        /// Answer to a save prompt: ConditionalSaveDokument saves on Yes, proceeds on No and aborts
        /// the caller's action on any other value.
        /// </summary>
        public enum YesNoCancel
        {
            Yes,
            No,
            Cancel
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Set once in the constructor, which also hands the view a back-reference to this
        /// presenter.
        /// </summary>
        private IMainView m_view;
        private DocumentPresenter m_documentPresenter;
        /// <summary>
        /// Kept across calls so FindNextTextInstance and FindPreviousTextInstance can repeat the
        /// last search without a dialog; GetFindTextOptions edits this same instance in place.
        /// </summary>
        private FindTextOptions m_textFindOptions;
        /// <summary>
        /// Only set by the two-argument constructor; while null, Start creates an empty document
        /// instead of opening one.
        /// </summary>
        private String m_filePath;
        /// <summary>
        /// Holds ScanAndReadManager.Manager; the stack methods call ScanAndReadManager.Manager
        /// directly, which is the same object.
        /// </summary>
        private IScanAndReadManager m_scannerManager;
        private ApplicationState m_applicationState;
        /// <summary>
        /// Text of the last page actually added during stack recognition, compared with each new
        /// result to skip repeats; StartRecognizeStack resets it so no text carries over from an
        /// earlier run.
        /// </summary>
        private String m_textOfPreviousPage;
        /// <summary>
        /// Orientation of the last successful single-page scan, valid only while
        /// m_isPageOrientationAvailable is true.
        /// </summary>
        private PageOrientation m_pageOrientation;
        /// <summary>
        /// False until a single-page scan succeeds, and reset at the start of every
        /// ScanPageAndAppend, so NotifyPageOrientation never reports an orientation from an older
        /// scan.
        /// </summary>
        private bool m_isPageOrientationAvailable;
        /// <summary>
        /// Set by CancelRecognizeStack and read when the next page result arrives; a recognition
        /// already running is not stopped, its result is dropped.
        /// </summary>
        private bool m_isStackRecognitionCancelled;

        #endregion

        #region Constructor

        /// <summary>
        /// Wires the view to this presenter but subscribes to nothing; the state stays None until
        /// Start runs.
        /// </summary>
        public MainPresenter(IMainView view)
        {
            m_view = view;
            m_view.Presenter = this;
            m_documentPresenter = new DocumentPresenter(m_view.DocumentView);
            m_textFindOptions = new FindTextOptions();
            m_scannerManager = ScanAndReadManager.Manager;
            m_applicationState = ApplicationState.None;
            m_isPageOrientationAvailable = false;
        }

        /// <summary>
        /// The path is only stored here; Start opens it.
        /// </summary>
        public MainPresenter(IMainView view, String filePath)
            : this(view)
        {
            m_filePath = filePath;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only shows the view; event wiring and the first document come from Start.
        /// </summary>
        public void Load()
        {
            m_view.Show();
        }

        /// <summary>
        /// Subscribes to settings, document-replacement and scanner events, then installs a
        /// document and sets Ready. The handlers are subscribed before Document.CurrentDocument is
        /// assigned, so notifications raised by that assignment already reach them.
        /// OnSettingsChanged and OnCurrentDocumentReplaced are also called directly, so the menu
        /// and any existing document are reflected at once.
        /// </summary>
        public void Start()
        {
            m_view.AbortScanCommandEnabled = false;
            Settings.Default.PropertyChanged += OnSettingsChanged;
            OnSettingsChanged(null, null);
            // etableish handler for page count and path property changes
            Document.CurrentDocumentReplacing += OnCurrentDocumentReplacing;
            Document.CurrentDocumentReplaced += OnCurrentDocumentReplaced;
            OnCurrentDocumentReplaced(Document.CurrentDocument, null);

            // Establish handler for async scann and recognition event.
            // For example: To prefent user interactions while prossesing.
            m_scannerManager.ScanAndReadProgressChanged += OnScanAndReadProgressChanged;
            m_scannerManager.ScanAndReadComplete += OnScanAndReadComplete;
            m_scannerManager.ScanStackComplete += m_scannerManager_ScanStackComplete;
            m_scannerManager.RecognizePageComplete += m_scannerManager_RecognizePageComplete;

            // Open file passed from command line args or create a new document
            Document actualDocument;
            // Any exception from Document.Open, such as a missing or unreadable file, falls back
            // to a new empty document. LastOpenedDocumentFilePath is only written after Open
            // returns.
            try
            {
                if (m_filePath != null)
                {
                    actualDocument = Document.Open(m_filePath);

                    Settings.Default.LastOpenedDocumentFilePath = this.m_filePath;
                }
                else
                {
                    actualDocument = Document.Create();
                }
            }
            catch
            {
                actualDocument = Document.Create();
            }
        
            Document.CurrentDocument = actualDocument;

            // The state becomes Ready only after the document is in place, so the view never
            // reports Ready without a current document.
            m_applicationState = ApplicationState.Ready;

            m_view.UpdateApplicationStateOutput(m_applicationState);
        }

        /// <summary>
        /// Runs one step of the stack-recognition loop. Each completion either ends the loop
        /// (cancelled, failed or stack empty) or acquires the next image and starts its
        /// recognition, so pages are recognized one after another and added in stack order.
        /// </summary>
        void m_scannerManager_RecognizePageComplete(object sender, RecognizePageCompleteEvent e)
        {
            // cancel if the user cancelled the stack recognition
            if (m_isStackRecognitionCancelled)
            {
                // The page just recognized is dropped and the stack is not cleared, so the
                // remaining images stay in PageStack.
                m_applicationState = ApplicationState.Ready;
                m_view.UpdateApplicationStateOutput(m_applicationState);

                return;
            }

            // cancel if not successful
            if (e.Result != RecognizePageCompleteEvent.RecognizePageResult.Success)
            {
                // A failed page ends the whole loop: that page is not added and the images not yet
                // acquired stay on the stack.
                m_applicationState = ApplicationState.Ready;
                m_view.UpdateApplicationStateOutput(m_applicationState);

                return;
            }

            // if not a duplicate, add the page text
            if (!DuplicateRecognition.IsDuplicateBasedOnLevenshtein(e.TheRecognizedPage.Text, m_textOfPreviousPage))
            {
                // m_textOfPreviousPage only advances when a page is added, so a run of
                // near-identical results is compared against the first one. For example, with
                // results A, A' and A'' all close to A, only A is added.
                Document.CurrentDocument.AddPage(e.TheRecognizedPage);
                m_textOfPreviousPage = e.TheRecognizedPage.Text;
            }

            // acuire the next image and start recognizing it
            IPageImage image = PageStack.TheStack.AcquireImage();
            if (image != null)
            {
                // Starting the next recognition from inside the completion handler is what keeps
                // the loop going until AcquireImage returns null.
                ScanAndReadManager.Manager.RecognizePage(image);
            }
            else
            {
                // we are done
                m_applicationState = ApplicationState.Ready;
                m_view.UpdateApplicationStateOutput(m_applicationState);
                // Every image has been acquired at this point, so clearing removes nothing still
                // waiting for recognition.
                ClearStack();

                // Notifies three times, 200 ms apart, blocking the thread that raised the event
                // for about 600 ms. This path does not check the BeepWhenRecognitionComplete
                // setting, unlike OnScanAndReadComplete.
                for (int i = 0; i < 3; i++)
                {
                    m_view.NotifyRecognitionComplete();
                    System.Threading.Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// Handles the end of a stack scan. The menu bar that StartScanStack disabled is re-enabled
        /// first, so it comes back on every outcome, including Failure. On success, the images stay
        /// on PageStack until the user's disposition decides whether they are recognized, kept,
        /// added to or discarded.
        /// </summary>
        void m_scannerManager_ScanStackComplete(object sender, ScanStackCompleteEvent e)
        {
            // reenable menu bar
            m_view.MenuBarEnabled = true;

            // abort if the camera didn't work
            if (e.Result == ScanStackCompleteEvent.ScanStackResult.Failure)
            {
                // On a camera failure the state returns to Ready without asking the view, and any
                // images already stacked are kept.
                m_applicationState = ApplicationState.Ready;
                m_view.UpdateApplicationStateOutput(m_applicationState);
                return;
            }

            // given the number of pages we've stacked, ask what we want to do
            StackDisposition disposition = m_view.AskForStackDisposition();
            switch (disposition)
            {
                // clear
                case StackDisposition.Clear:
                    ClearStack();
                    m_applicationState = ApplicationState.Ready;
                    m_view.UpdateApplicationStateOutput(m_applicationState);
                    break;

                // do nothing
                case StackDisposition.DoNothing:
                    m_applicationState = ApplicationState.Ready;
                    m_view.UpdateApplicationStateOutput(m_applicationState);
                    break;

                // recognize
                case StackDisposition.Recognize:
                    // StartRecognizeStack sets RecognizingStack itself, so this branch does not
                    // set the state.
                    StartRecognizeStack();
                    break;

                // scan more
                case StackDisposition.ScanMore:
                    // Starts another stack scan that adds to the images already stacked;
                    // StartScanStack disables the menu bar again.
                    StartScanStack();
                    break;
            }
        }

        /// <summary>
        /// Does nothing if the user cancels or the save fails. The old document is closed only
        /// after the new one exists.
        /// </summary>
        public void CreateNewDocument()
        {
            if (ConditionalSaveDokument())
            {
                Document newDocument = Document.Create();

                // The old document is closed before the swap, while it is still CurrentDocument.
                Document.CurrentDocument.Close();
                Document.CurrentDocument = newDocument;
            }
        }

        /// <summary>
        /// Returns false, leaving the current document in place, when the save prompt is cancelled
        /// or the open dialog is dismissed. Because Open runs before Close, an exception from Open
        /// leaves the current document open and current.
        /// </summary>
        public Boolean OpenDocument()
        {          
            if (!ConditionalSaveDokument())
            {
                return false;
            }

            String filePath;
            if (!m_view.GetOpenInfo(out filePath))
            {
                return false;
            }
            Document openedDocument = Document.Open(filePath);

            Document.CurrentDocument.Close();
            Document.CurrentDocument = openedDocument;

            Settings.Default.LastOpenedDocumentFilePath = filePath;

            return true;
        }

        /// <summary>
        /// Returns true when the caller may discard the current document. A document that has a
        /// file and unsaved changes gets a prompt naming its path; an unsaved new document gets a
        /// generic prompt; a document without unsaved changes gets no prompt. For example, a new
        /// document with pages answered Yes goes through SaveDocument to SaveAsDocument, and
        /// dismissing that dialog returns false so the caller aborts.
        /// </summary>
        public Boolean ConditionalSaveDokument()
        {
            YesNoCancel saveIt;

            if (Document.CurrentDocument.HasFile && Document.CurrentDocument.HasUnsavedChanges)
            {
                saveIt = m_view.ShouldDocumentChangesSaved(Document.CurrentDocument.FilePath);
            }
            else if (!Document.CurrentDocument.HasFile && Document.CurrentDocument.HasUnsavedChanges)
            {
                saveIt = m_view.ShouldDocumentSaved();
            }
            else
            {
                saveIt = YesNoCancel.No;
            }

            switch (saveIt)
            {
                case YesNoCancel.Yes:
                    return SaveDocument();

                case YesNoCancel.No:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// A document with a file is saved in place and counts as saved; any other document goes
        /// through SaveAsDocument, whose dialog can still cancel.
        /// </summary>
        public Boolean SaveDocument()
        {
            Boolean isSaved = false;

            if (Document.CurrentDocument.HasFile)
            {
                Document.CurrentDocument.Save();
                isSaved = true;
            }
            else
            {
                isSaved = SaveAsDocument();
            }

            return isSaved;
        }

        /// <summary>
        /// The current FilePath is offered as the suggestion. On confirmation, the new path is
        /// assigned before Save is called and is recorded as LastOpenedDocumentFilePath; on cancel,
        /// nothing changes and false is returned.
        /// </summary>
        public Boolean SaveAsDocument()
        {
            Boolean isSaved = false;

            String filePath;
            if (m_view.GetSaveInfo(Document.CurrentDocument.FilePath, out filePath))
            {
                Document.CurrentDocument.FilePath = filePath;
                Document.CurrentDocument.Save();

                Settings.Default.LastOpenedDocumentFilePath = filePath;

                isSaved = true;
            }

            return isSaved;
        }

        /// <summary>
        /// Prompts to save first, then hands the chosen file and importer to a new ImportPresenter
        /// built on the view's ImportView and returns its result. The current document is not
        /// closed here.
        /// </summary>
        public Boolean ImportDocument()
        {
            if (!ConditionalSaveDokument())
            {
                return false;
            }
                
            String filePath;

            Importer importerUsed;
            if (!m_view.GetImportInfo(out filePath, out importerUsed))
            {
                return false;
            }

            ImportPresenter importPresenter = new ImportPresenter(m_view.ImportView);
            if (!importPresenter.ImportDocument(filePath, importerUsed))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exports without a save prompt; the document's FilePath is passed to the dialog as the
        /// starting suggestion.
        /// </summary>
        public Boolean ExportDocument()
        {
            String filePath;
 
            Exporter exporterUsed;
            if (!m_view.GetExportInfo(Document.CurrentDocument.FilePath, out filePath, out exporterUsed))
            {
                return false;
            }

            ExportPresenter exportPresenter = new ExportPresenter(m_view.ExportView);
            return exportPresenter.ExportDocument(filePath, exporterUsed);
        }

        /// <summary>
        /// Returns false with every subscription intact if the save prompt is cancelled. Otherwise
        /// it removes the progress, completion, document-replacement and settings handlers that
        /// Start added, and returns true so the caller can close.
        /// </summary>
        public Boolean CloseApplication()
        {
            if (!ConditionalSaveDokument())
            {
                return false;
            }

            m_scannerManager.ScanAndReadProgressChanged -= OnScanAndReadProgressChanged;
            m_scannerManager.ScanAndReadComplete -= OnScanAndReadComplete;

            Document.CurrentDocumentReplaced -= OnCurrentDocumentReplaced;
            Document.CurrentDocumentReplacing -= OnCurrentDocumentReplacing;

            Settings.Default.PropertyChanged -= OnSettingsChanged;

            return true;
        }

        /// <summary>
        /// Picks a scanner by trying the preferred scanner first and then the first listed scanner.
        /// If neither exists, the view is asked whether to retry, and each retry queries both
        /// again. Declining returns without scanning and without changing the state.
        /// </summary>
        public void ScanPageAndAppend()
        {
            // get preferred scanner
            IScanner preferredScanner = null;
            while (preferredScanner == null)
            {
                // preferred scanner available?
                preferredScanner = m_scannerManager.PreferredScanner;
                if (preferredScanner != null)
                {
                    break;
                }

                // try to use list of scanners
                IList<IScanner> scanners = m_scannerManager.GetScanners();
                if (scanners.Count > 0)
                {
                    preferredScanner = scanners[0];
                }
                else if (!m_view.ShouldRetryToConnectScanner())
                {
                    return;
                }
            }

            // Cleared before scanning so an orientation query during or after a failed scan
            // reports that no page is available.
            m_isPageOrientationAvailable = false;

            // start scanning
            m_scannerManager.Start(preferredScanner);
        }

        /// <summary>
        /// Acts only on a stage transition. Repeated events in the same stage, and any stage other
        /// than Scanning or Recognizing, return early, so the view is updated once per stage. For
        /// example, the stages Scanning, Scanning, Recognizing give two updates.
        /// </summary>
        public void OnScanAndReadProgressChanged(object sender, ScanAndReadProgressChangedEvent e)
        {
            // handle initial scann proessing stage
            if (e.Stage == ScanAndReadProgressChangedEvent.ProcessingStage.Scanning &&
                m_applicationState != ApplicationState.Scanning)
            {
                m_applicationState = ApplicationState.Scanning;
            }

                // handle recognize proessing stage
            else if (e.Stage == ScanAndReadProgressChangedEvent.ProcessingStage.Recognizing &&
                     m_applicationState != ApplicationState.Recognizing)
            {
                m_applicationState = ApplicationState.Recognizing;
            }

                // break, if there is no state transition
            else
            {
                return;
            }

            // relfect change application state change in the UI
            m_view.UpdateApplicationStateOutput(m_applicationState);

            // disable all command that affect the current document while async. processing
            m_view.NewDocumentCommandEnabled = false;
            // Everything that could replace or change the document or the scanner settings is
            // disabled while the scan runs; only abort is enabled.
            m_view.OpenDocumentCommandEnabled = false;
            m_view.SaveDocumentCommandEnabled = false;
            m_view.SaveAsDocumentCommandEnabled = false;
            m_view.ImportDocumentCommandEnabled = false;
            m_view.ExportDocumentCommandEnabled = false;
            m_view.ScanCommandEnabled = false;
            m_view.AbortScanCommandEnabled = true;
            m_view.PageOrientationCommandEnabled = false;
            m_view.ColumnSeparationSettingsCommandEnabled = false;
            m_view.ResetSettingsCommandEnabled = false;
            m_view.PreferredScannerSettingsCommandEnabled = false;
        }

        /// <summary>
        /// Ends a single-page scan. Success appends the page, records its orientation and
        /// optionally beeps; Failure marks a retry; any other result only restores the UI. The
        /// command states set here mirror those set in OnScanAndReadProgressChanged.
        /// </summary>
        public void OnScanAndReadComplete(object sender, ScanAndReadCompleteEvent e)
        {
            Boolean warrantRetry = false;

            switch (e.Result)
            {
                case ScanAndReadCompleteEvent.ScanAndReadResult.Success:
                    Document.CurrentDocument.AddPage(e.TheRecognizedPage.Content);

                    // Update page orientation
                    m_pageOrientation = e.TheRecognizedPage.Orientation;
                    m_isPageOrientationAvailable = true;

                    // finally, notify of success
                    if (Settings.Default.BeepWhenRecognitionComplete)
                    {
                        m_view.NotifyRecognitionComplete();
                    }
                    break;
                case ScanAndReadCompleteEvent.ScanAndReadResult.Failure:
                    warrantRetry = true;
                    break;
            }

            // relfect change application state change in the UI
            m_applicationState = ApplicationState.Ready;
            m_view.UpdateApplicationStateOutput(m_applicationState);

            // relfect change application state change in the UI
            m_view.NewDocumentCommandEnabled = true;
            m_view.OpenDocumentCommandEnabled = true;
            m_view.SaveDocumentCommandEnabled = true;
            m_view.SaveAsDocumentCommandEnabled = true;
            m_view.ImportDocumentCommandEnabled = true;
            m_view.ExportDocumentCommandEnabled = true;
            m_view.ScanCommandEnabled = true;
            m_view.AbortScanCommandEnabled = false;
            m_view.PageOrientationCommandEnabled = true;
            m_view.ColumnSeparationSettingsCommandEnabled = true;
            m_view.ResetSettingsCommandEnabled = true;
            m_view.PreferredScannerSettingsCommandEnabled = true;

            // if the scanner failed, control if we should reattempt the scanning
            if (warrantRetry && m_view.ShouldRetryToConnectScanner())
            {
                // This may ask again about the scanner connection if no scanner is found.
                ScanPageAndAppend();
            }
        }

        /// <summary>
        /// Forwards to the manager; this method itself leaves m_applicationState and the command
        /// states unchanged.
        /// </summary>
        public void AbortScan()
        {
            m_scannerManager.Cancel();
        }

        public void NotifyPageOrientation()
        {
            // notify if page orientay is available
            if (m_isPageOrientationAvailable)
            {
                m_view.NotifyPageOrientation(m_pageOrientation);
                return;
            }

            // notify if page orientay not is available
            m_view.NotifyPageOrientationNoPageAvailable();
        }

        /// <summary>
        /// PageNumber is treated as 1-based: on page 3 of 5, pages 3 and 2 are swapped. An empty
        /// document or page 1 produces NotifyPageIsFirst instead.
        /// </summary>
        public void PushPageUp()
        {
            if (!(Document.CurrentDocument.IsEmpty ||
                Document.CurrentDocument.PageNumber <= 1))
            {
                Document.CurrentDocument.SwapPages(Document.CurrentDocument.PageNumber, Document.CurrentDocument.PageNumber - 1);
                return;
            }
            
            m_view.NotifyPageIsFirst();
        }

        /// <summary>
        /// On page 2 of 5, pages 2 and 3 are swapped; an empty document or the last page (5 of 5)
        /// produces NotifyPageIsLast.
        /// </summary>
        public void PushPageDown()
        {
            if (!(Document.CurrentDocument.IsEmpty ||
                Document.CurrentDocument.PageNumber >= Document.CurrentDocument.PageCount))
            {
                Document.CurrentDocument.SwapPages(Document.CurrentDocument.PageNumber, Document.CurrentDocument.PageNumber + 1);
                return;
            }

            m_view.NotifyPageIsLast();
        }

        /// <summary>
        /// An empty document is ignored without a message; the prompt receives the page number and
        /// count so it can name the page.
        /// </summary>
        public void DeleteCurrentPage()
        {
            if (!Document.CurrentDocument.IsEmpty)
            {
                // ask before removing the page
                if (m_view.ShouldCurrentPageDeleted(Document.CurrentDocument.PageNumber, Document.CurrentDocument.PageCount))
                {
                    Document.CurrentDocument.RemovePage(Document.CurrentDocument.PageNumber);
                }
            }
        }

        /// <summary>
        /// With 0 or 1 pages reversing would change nothing, so it is skipped.
        /// </summary>
        public void InvertPageOrder()
        {
            if (Document.CurrentDocument.PageCount > 1)
            {
                Document.CurrentDocument.ReversePages();
            }
        }

        /// <summary>
        /// Asks for a name until the user cancels, gives a name not in use, or agrees to replace
        /// the existing bookmark, which is deleted before the new one is added. For example, if
        /// "Intro" exists and the user declines to replace it, the dialog appears again; entering
        /// "Intro 2" then adds that bookmark.
        /// </summary>
        public void CreateNewBookmark()
        {
            // ask for new bookmark name and anchor as long the input is valid or canceld
            String bookmarkName = String.Empty;
            Bookmark existingBookmarkWithBookmarkName = null;

            bool commandCanceled;
            bool bookmarkExisted = false;
            bool userWantedToReplace = false;

            do
            {
                commandCanceled = !m_view.GetBookmarkToAdd(out bookmarkName);

                if (!commandCanceled)
                {
                    existingBookmarkWithBookmarkName =
                        Document.CurrentDocument.GetBookmark(bookmarkName);

                    bookmarkExisted = existingBookmarkWithBookmarkName != null;

                    if (bookmarkExisted)
                    {
                        userWantedToReplace = m_view.ShouldExistingBookmarkReplaced(bookmarkName);

                        if (userWantedToReplace)
                        {
                            // delete -replacing existing bookmark
                            Document.CurrentDocument.DeleteBookmark(existingBookmarkWithBookmarkName);
                        }
                    }
                }
            } while (!commandCanceled && bookmarkExisted && !userWantedToReplace);

            // add bookmark
            if (!commandCanceled)
            {
                Document.CurrentDocument.AddBookmark(bookmarkName);
            }
        }

        /// <summary>
        /// The view receives all bookmarks plus the last one before the cursor as a preselection.
        /// The null check comes after confirmation, so a null selection can be confirmed and then
        /// does nothing.
        /// </summary>
        public void DeleteBookmark()
        {
            // get bookmark to delete
            Bookmark bookmarkFound = null;
            Boolean commandCanceled = !m_view.GetBookmarkToDelete(Document.CurrentDocument.Bookmarks, Document.CurrentDocument.GetLastBookmarkFromPosition(),
                out bookmarkFound);

            if (!commandCanceled)
            {
                // delete the bookmark, if it is valid and the user agrees
                if (m_view.ShouldBookmarkDeleted(bookmarkFound))
                {
                    if (bookmarkFound != null)
                    {
                        Document.CurrentDocument.DeleteBookmark(bookmarkFound);
                    }
                }
            }
        }

        /// <summary>
        /// The count is passed so the confirmation can state how many bookmarks will be removed.
        /// </summary>
        public void DeleteAllBookmarks()
        {
            if (m_view.ShouldAllBookmarksDeleted(Document.CurrentDocument.BookmarkCount))
            {
                Document.CurrentDocument.DeleteAllBookmarks();
            }
        }

        /// <summary>
        /// The plain find command always searches forward.
        /// </summary>
        public void FindText()
        {
            FindText(FindTextOptions.Direction.Forward);
        }

        /// <summary>
        /// The view edits the shared m_textFindOptions and the direction argument then overrides
        /// its direction. A forward match before the cursor, or a backward match after it, means
        /// the search wrapped. For example, with the cursor at 500 a forward match at 120 triggers
        /// NotifySearchReachedEnd, and the cursor still moves to 120.
        /// </summary>
        public void FindText(FindTextOptions.Direction direction)
        {
            // get seach options
            if (!m_view.GetFindTextOptions(m_textFindOptions))
            {
                // return if search ins't startet
                return;
            }
            m_textFindOptions.SearchDirection = direction;

            // search
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(m_textFindOptions);

            if (foundPosition.IsValid)
            {
                // search reached start or end
                if (direction == FindTextOptions.Direction.Forward && foundPosition.Position < Document.CurrentDocument.Cursor)
                {
                    // seach reached end 
                    m_view.NotifySearchReachedEnd();
                }
                else if (direction == FindTextOptions.Direction.Backward && foundPosition.Position > Document.CurrentDocument.Cursor)
                {
                    // seach reached start 
                    m_view.NotifySearchReachedStart();
                }

                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
            else
            {
                // notify if there were no search satisfied
                m_view.NotifyTextNotFound();
            }
        }

        /// <summary>
        /// Repeats the last search backward without a dialog when search text exists, and otherwise
        /// opens the dialog through FindText. A miss on the repeat path gives no notification.
        /// </summary>
        public void FindPreviousTextInstance()
        {
            // use existing text find options
            if (!String.IsNullOrEmpty(m_textFindOptions.TextToFind))
            {
                m_textFindOptions.SearchDirection = FindTextOptions.Direction.Backward;

                // search
                TextUnit foundPosition = Document.CurrentDocument.FindPosition(m_textFindOptions);

                if (foundPosition.IsValid)
                {
                    // search reached start
                    if (foundPosition.Position > Document.CurrentDocument.Cursor)
                    {
                        // seach reached start 
                        m_view.NotifySearchReachedStart();
                    }

                    // focus with caret
                    Document.CurrentDocument.Cursor = foundPosition;
                }
            }
                // use new text find options
            else
            {
                FindText(FindTextOptions.Direction.Backward);
            }
        }

        /// <summary>
        /// Forward counterpart of FindPreviousTextInstance; a match before the cursor counts as a
        /// wrap and is reported through NotifySearchReachedStart.
        /// </summary>
        public void FindNextTextInstance()
        {
            // use existing text find options
            if (!String.IsNullOrEmpty(m_textFindOptions.TextToFind))
            {
                m_textFindOptions.SearchDirection = FindTextOptions.Direction.Forward;

                // search
                TextUnit foundPosition = Document.CurrentDocument.FindPosition(m_textFindOptions);

                if (foundPosition.IsValid)
                {
                    // search reached start
                    if (foundPosition.Position < Document.CurrentDocument.Cursor)
                    {
                        // seach reached start 
                        m_view.NotifySearchReachedStart();
                    }

                    // focus with caret
                    Document.CurrentDocument.Cursor = foundPosition;
                }
            }
                // use new text find options
            else
            {
                FindText(FindTextOptions.Direction.Forward);
            }
        }

        /// <summary>
        /// With no bookmarks the view is told and no dialog opens. Otherwise the dialog fills a
        /// fresh FindBookmarkOptions; a search that finds nothing leaves the cursor where it was,
        /// without a message.
        /// </summary>
        public void FindBookmark()
        {
            // message if there no heading, otherwise show dialog
            if (Document.CurrentDocument.BookmarkCount < 1)
            {
                // notify if no bookmarks
                m_view.NotifyNoBookmarks();

                // return as no find is appicable in the current application state
                return;
            }

            // ask for options
            FindBookmarkOptions bookmarkFindOptions = new FindBookmarkOptions();
            IList<Bookmark> bookmarks = Document.CurrentDocument.Bookmarks;
            Bookmark lastBookmarkFromPosition = Document.CurrentDocument.GetLastBookmarkFromPosition();
            if (!m_view.GetFindBookmarkOptions(bookmarks, lastBookmarkFromPosition, bookmarkFindOptions))
            { 
                // return as there is not find options given
                return;
            }

            // search a bookmark applicable with find options
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(bookmarkFindOptions);

            if (foundPosition.IsValid)
            {
                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// Uses a fixed PreviousBookmark mode with no dialog; a match after the cursor means the
        /// search wrapped past the first bookmark.
        /// </summary>
        public void FindPreviousBookmark()
        {
            // message if there no heading, otherwise show dialog
            if (Document.CurrentDocument.BookmarkCount < 1)
            {
                // notify if no bookmarks
                m_view.NotifyNoBookmarks();

                // return as no find is appicable in the current application state
                return;
            }

            // search a bookmark applicable with find options
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(
                new FindBookmarkOptions(FindBookmarkOptions.Mode.PreviousBookmark));

            if (foundPosition.IsValid)
            {
                if (foundPosition.Position > Document.CurrentDocument.Cursor)
                {
                    // seach reached start 
                    m_view.NotifySearchReachedStart();
                }

                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// Uses a fixed NextBookmark mode; a match before the cursor means the search wrapped past
        /// the last bookmark, and this is reported through NotifySearchReachedStart.
        /// </summary>
        public void FindNextBookmark()
        {
            // message if there no heading, otherwise show dialog
            if (Document.CurrentDocument.BookmarkCount < 1)
            {
                // notify if no bookmarks
                m_view.NotifyNoBookmarks();

                // return as no find is appicable in the current application state
                return;
            }

            // search a bookmark applicable with find options
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(
                new FindBookmarkOptions(FindBookmarkOptions.Mode.NextBookmark));

            if (foundPosition.IsValid)
            {
                if (foundPosition.Position < Document.CurrentDocument.Cursor)
                {
                    // seach reached start 
                    m_view.NotifySearchReachedStart();
                }

                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// Same flow as FindBookmark with headings: no headings means a message, otherwise the
        /// dialog is offered all headings and the last heading before the cursor.
        /// </summary>
        public void FindHeading()
        {
            // message if there no heading, otherwise show dialog
            if (Document.CurrentDocument.HeadingCount < 1)
            {
                // notify if no headings
                m_view.NotifyNoHeadings();

                // return as no find is appicable in the current application state
                return;
            }

            // ask for options
            FindHeadingOptions headingFindOptions = new FindHeadingOptions();
            IList<Heading> headings = Document.CurrentDocument.Headings;
            Heading lastHeadingFromPosition = Document.CurrentDocument.GetLastHeadingFromPosition();
            if (!m_view.GetFindHeadingOptions(headings, lastHeadingFromPosition, headingFindOptions))
            { 
                // return as there is not find options given
                return;
            }

            // search a heading applicable with find options
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(headingFindOptions);

            if (foundPosition.IsValid)
            {
                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// A match after the cursor means the backward search wrapped.
        /// </summary>
        public void FindPreviousHeading()
        {
            // message if there no heading, otherwise show dialog
            if (Document.CurrentDocument.HeadingCount < 1)
            {
                // notify if no headings
                m_view.NotifyNoHeadings();

                // return as no find is appicable in the current application state
                return;
            }

            // search a heading applicable with find options
            FindHeadingOptions headingFindOptions = new FindHeadingOptions(FindHeadingOptions.Mode.PreviousHeading);
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(headingFindOptions);

            if (foundPosition.IsValid)
            {
                if (foundPosition.Position > Document.CurrentDocument.Cursor)
                {
                    // seach reached start 
                    m_view.NotifySearchReachedStart();
                }

                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// A match before the cursor means the forward search wrapped.
        /// </summary>
        public void FindNextHeading()
        {
            // message if there no heading, otherwise show dialog
            if (Document.CurrentDocument.HeadingCount < 1)
            {
                // notify if no headings
                m_view.NotifyNoHeadings();

                // return as no find is appicable in the current application state
                return;
            }

            // search a heading applicable with find options
            FindHeadingOptions headingFindOptions = new FindHeadingOptions(FindHeadingOptions.Mode.NextHeading);
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(headingFindOptions);

            if (foundPosition.IsValid)
            {
                if (foundPosition.Position < Document.CurrentDocument.Cursor)
                {
                    // seach reached start 
                    m_view.NotifySearchReachedStart();
                }

                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// There is no emptiness check here; the page find commands are disabled by
        /// OnPageCountChanged while the page count is 0.
        /// </summary>
        public void FindPage()
        {
            // get dialog options
            FindPageOptions pageFindOptions = new FindPageOptions();
            IList<Page> pages = Document.CurrentDocument.Pages;
            Page lastPageFromPosition = Document.CurrentDocument.GetPageFromPosition();
            if (!m_view.GetFindPageOptions(pages, lastPageFromPosition, pageFindOptions))
            { 
                // return as there are no find options given
                return;
            }

            // search a page applicable with find options
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(pageFindOptions);

            if (foundPosition.IsValid)
            {
                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// A match after the cursor means the search wrapped past the first page.
        /// </summary>
        public void FindPreviousPage()
        {
            // search a page applicable with find options - exception if there are no pages
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(new FindPageOptions(FindPageOptions.Mode.PreviousPage));

            if (foundPosition.IsValid)
            {
                if (foundPosition.Position > Document.CurrentDocument.Cursor)
                {
                    // seach reached start 
                    m_view.NotifySearchReachedStart();
                }

                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// A match before the cursor means the search wrapped past the last page.
        /// </summary>
        public void FindNextPage()
        {
            // search a page applicable with find options - exception if there are no pages
            TextUnit foundPosition = Document.CurrentDocument.FindPosition(new FindPageOptions(FindPageOptions.Mode.NextPage));

            if (foundPosition.IsValid)
            {
                if (foundPosition.Position < Document.CurrentDocument.Cursor)
                {
                    // seach reached start 
                    m_view.NotifySearchReachedStart();
                }

                // focus with caret
                Document.CurrentDocument.Cursor = foundPosition;
            }
        }

        /// <summary>
        /// No view update is made here; the menu is refreshed through OnSettingsChanged when the
        /// settings raise PropertyChanged.
        /// </summary>
        public void ToggleColumnSeparation()
        {          
            Settings.Default.ToggleColumnSeparation();
        }

        /// <summary>
        /// The current preferred scanner is passed by ref as the preselection and is stored back
        /// only when the view confirms.
        /// </summary>
        public void SelectPreferredScanner()
        {
            IScanner preferredScanner = m_scannerManager.PreferredScanner;
            if (m_view.GetPreferredScanner(m_scannerManager.GetScanners(),ref preferredScanner))
            {
                m_scannerManager.PreferredScanner = preferredScanner;
            }
        }

        public void ToggleHighlightWhenNavigating()
        {
            Settings.Default.ToggleHighlightWhenNavigating();
        }

        public void ToggleHighlightNewText()
        {
            Settings.Default.ToggleHighlightNewText();
        }

        public void ToggleBeepWhenRecognitionComplete()
        {
            Settings.Default.ToggleBeepWhenRecognitionComplete();
        }

        public void ResetSettings()
        {
            if (m_view.ShouldSettingsReseted())
            {
                Settings.Default.SetDefaults();
            }
        }

        /// <summary>
        /// The intro file is expected beside the executing assembly, and the path is built from
        /// that assembly's directory.
        /// </summary>
        public void ShowIntro()
        {
            // help via intro text
            String introPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + 
                Path.DirectorySeparatorChar + "intro.txt";
            Process.Start(introPath);
        }

        /// <summary>
        /// Same as ShowIntro, but for the manual beside the assembly.
        /// </summary>
        public void ShowManual()
        {
            // help via manual
            String manualPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + 
                Path.DirectorySeparatorChar + "manual.rtf";
            Process.Start(manualPath);
        }

        public void ShowInfo()
        {
            m_view.ShowInfo();
        }

        /// <summary>
        /// Uses the same scanner selection as ScanPageAndAppend; declining the retry returns before
        /// the state or the menu bar is touched. The menu bar stays disabled until the
        /// stack-complete handler re-enables it.
        /// </summary>
        public void StartScanStack()
        {
            // get preferred scanner
            IScanner preferredScanner = null;
            while (preferredScanner == null)
            {
                // preferred scanner available?
                preferredScanner = m_scannerManager.PreferredScanner;
                if (preferredScanner != null)
                {
                    break;
                }

                // try to use list of scanners
                IList<IScanner> scanners = m_scannerManager.GetScanners();
                if (scanners.Count > 0)
                {
                    preferredScanner = scanners[0];
                }
                else if (!m_view.ShouldRetryToConnectScanner())
                {
                    return;
                }
            }
            
            // put software into the right mode
            m_applicationState = ApplicationState.ScanningStack;
            m_view.UpdateApplicationStateOutput(m_applicationState);
            m_view.MenuBarEnabled = false;

            // put hardware into the right mode
            ScanAndReadManager.Manager.StartStack(preferredScanner);
        }

        /// <summary>
        /// Forwards to the manager's ImmediateNext; the presenter state is unchanged.
        /// </summary>
        public void ScanNextPageOfStack()
        {
            ScanAndReadManager.Manager.ImmediateNext();
        }

        /// <summary>
        /// Forwards to the manager's EndStack; the presenter state is unchanged.
        /// </summary>
        public void StopScanStack()
        {
            ScanAndReadManager.Manager.EndStack();
        }

        /// <summary>
        /// Resets the cancel flag and the duplicate baseline, then starts only the first image;
        /// m_scannerManager_RecognizePageComplete drives the rest. An empty stack returns to Ready
        /// immediately.
        /// </summary>
        public void StartRecognizeStack()
        {
            // put presenter and UI into the right mode
            m_applicationState = ApplicationState.RecognizingStack;
            m_view.UpdateApplicationStateOutput(m_applicationState);
            m_isStackRecognitionCancelled = false;
            m_textOfPreviousPage = "";

            // aquire first image
            IPageImage image = PageStack.TheStack.AcquireImage();
            if (image == null)
            {
                // nothing to recognize
                m_applicationState = ApplicationState.Ready;
                m_view.UpdateApplicationStateOutput(m_applicationState);
                return;
            }

            // recognize
            ScanAndReadManager.Manager.RecognizePage(image);
        }

        /// <summary>
        /// The view shows Ready at once, but a recognition already started still completes; its
        /// handler then sees the flag, drops the page and stops the loop. Unrecognized images are
        /// left on the stack.
        /// </summary>
        public void CancelRecognizeStack()
        {
            m_isStackRecognitionCancelled = true;

            // put presenter and UI into the right mode
            m_applicationState = ApplicationState.Ready;
            m_view.UpdateApplicationStateOutput(m_applicationState);
        }

        public void ClearStack()
        {
            PageStack.TheStack.Clear();
        }

        /// <summary>
        /// Timed mode means both flags are false. For example, SetStackTime(3000) stores 3000 and
        /// clears StackManual and StackAutomatic.
        /// </summary>
        public void SetStackTime(int ms)
        {
            Settings.Default.StackTime = ms;
            Settings.Default.StackManual = false;
            Settings.Default.StackAutomatic = false;
        }

        /// <summary>
        /// Manual and automatic are kept mutually exclusive; StackTime is left unchanged.
        /// </summary>
        public void SetStackManual()
        {
            Settings.Default.StackManual = true;
            Settings.Default.StackAutomatic = false;
        }
        
        /// <summary>
        /// Mirror of SetStackManual; StackTime is left unchanged.
        /// </summary>
        public void SetStackAutomatic()
        {
            Settings.Default.StackAutomatic = true;
            Settings.Default.StackManual = false;
        }

        public ApplicationState CurrentApplicationState 
        {
            get
            {
                return m_applicationState;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Acts only when the sender is the document still being replaced. Its handlers are
        /// detached so it can no longer drive the UI, and the name and page numbering are blanked
        /// until the replacement reports.
        /// </summary>
        public void OnCurrentDocumentReplacing(object source, EventArgs e)
        {
            if (source == Document.CurrentDocument && Document.CurrentDocument != null)
            {
                // disestablish handler for page count and path property changes
                Document.CurrentDocument.PageCountChanged -= OnPageCountChanged;
                Document.CurrentDocument.PageNumberChanged -= OnPageNumberChanged;
                Document.CurrentDocument.FilePathChanged -= OnDocumentFilePathChanged;
                Document.CurrentDocument.BookmarkCountChanged -= OnBookmarkCountChanged;
                Document.CurrentDocument.HeadingCountChanged -= OnHeadingCountChanged;

                // clear the UI on current document replacement
                m_view.UpdateDocumentNameOutput(String.Empty);
                m_view.UpdatePageNumerationOutput(0, 0);
            }
        }

        /// <summary>
        /// Attaches the per-document handlers to the new document, then calls them directly with it
        /// as the source so their guards pass and the view is brought up to date immediately. Page
        /// numbering is refreshed by OnPageCountChanged, so OnPageNumberChanged is not called here.
        /// </summary>
        public void OnCurrentDocumentReplaced(object source, EventArgs e)
        {
            // synch handler for page count and path property changes,
            // if current page count source is established
            if (source == Document.CurrentDocument && Document.CurrentDocument != null)
            {
                Document.CurrentDocument.PageCountChanged += OnPageCountChanged;
                Document.CurrentDocument.PageNumberChanged += OnPageNumberChanged;
                Document.CurrentDocument.FilePathChanged += OnDocumentFilePathChanged;
                Document.CurrentDocument.BookmarkCountChanged += OnBookmarkCountChanged;
                Document.CurrentDocument.HeadingCountChanged += OnHeadingCountChanged;

                // assume, that all properties had changed from the event source
                OnDocumentFilePathChanged(Document.CurrentDocument,null);
                OnPageCountChanged(Document.CurrentDocument, null);
                OnBookmarkCountChanged(Document.CurrentDocument, null);
                OnHeadingCountChanged(Document.CurrentDocument, null);
            }
        }

        /// <summary>
        /// Events from any document other than the current one are ignored.
        /// </summary>
        public void OnPageNumberChanged(object source, EventArgs e)
        {
            if (source == Document.CurrentDocument)
            {
                m_view.UpdatePageNumerationOutput(Document.CurrentDocument.PageNumber,
                    Document.CurrentDocument.PageCount);
            }
        }

        /// <summary>
        /// Enables commands by page count: more than 0 pages enables bookmarking, deleting and
        /// finding; more than 1 page also enables reordering. For example, a count of 1 enables
        /// delete and find but disables push up, push down and invert.
        /// </summary>
        public void OnPageCountChanged(object source, EventArgs e)
        {
            if (source == Document.CurrentDocument)
            {
                m_view.UpdatePageNumerationOutput(Document.CurrentDocument.PageNumber,
                    Document.CurrentDocument.PageCount);

                if (Document.CurrentDocument.PageCount > 0)
                {
                    m_view.NewBookmarkCommandEnabled = true;
                    m_view.DeletePageCommandEnabled = true;
                    m_view.FindTextCommandsEnabled = true;
                    m_view.FindPageCommandsEnabled = true;
                }
                else
                {
                    m_view.NewBookmarkCommandEnabled = false;
                    m_view.DeletePageCommandEnabled = false;
                    m_view.FindTextCommandsEnabled = false;
                    m_view.FindPageCommandsEnabled = false;
                }

                if (Document.CurrentDocument.PageCount > 1)
                {
                    m_view.PushUpPageCommandEnabled = true;
                    m_view.PushDownPageCommandEnabled = true;
                    m_view.InvertPageOrderCommandEnabled = true;
                }
                else
                {
                    m_view.PushUpPageCommandEnabled = false;
                    m_view.PushDownPageCommandEnabled = false;
                    m_view.InvertPageOrderCommandEnabled = false;
                }
            }
        }

        /// <summary>
        /// Shows the path of the current document only; events from other documents are ignored.
        /// </summary>
        public void OnDocumentFilePathChanged(object source, EventArgs e)
        {
            if (source == Document.CurrentDocument)
            {
                m_view.UpdateDocumentNameOutput(Document.CurrentDocument.FilePath);
            }
        }

        /// <summary>
        /// The delete commands follow the count; FindBookmarkCommandsEnabled is set true in both
        /// branches, and FindBookmark handles zero bookmarks itself with NotifyNoBookmarks.
        /// </summary>
        public void OnBookmarkCountChanged(object source, EventArgs e)
        {
            if (source == Document.CurrentDocument)
            {
                if (Document.CurrentDocument.BookmarkCount > 0)
                {
                    m_view.DeleteBookmarkCommandEnabled = true;
                    m_view.DeleteAllBookmarkCommandEnabled = true;
                    m_view.FindBookmarkCommandsEnabled = true;
                }
                else
                {
                    m_view.DeleteBookmarkCommandEnabled = false;
                    m_view.DeleteAllBookmarkCommandEnabled = false;
                    m_view.FindBookmarkCommandsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Both branches enable the heading find commands; FindHeading and its neighbours handle
        /// zero headings with NotifyNoHeadings.
        /// </summary>
        public void OnHeadingCountChanged(object source, EventArgs e)
        {
            if (source == Document.CurrentDocument)
            {
                if (Document.CurrentDocument.HeadingCount > 0)
                {
                    m_view.FindHeadingCommandsEnabled = true;
                }
                else
                {
                    m_view.FindHeadingCommandsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Ignores both arguments, which is why Start can call it with nulls.
        /// </summary>
        void OnSettingsChanged(object sender, EventArgs e)
        {
            m_view.UpdateSettingMenu();
        }
        #endregion
    }
}
