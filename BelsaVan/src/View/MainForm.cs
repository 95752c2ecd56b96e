/*
 * Main window. Menu clicks and keys become calls on MainPresenter, and as IMainView it lets the
 * presenter set the title, status labels, check marks and enabled commands, and ask the user
 * through modal dialogs. The form keeps no document state. It reads Settings.Default for check
 * marks and PageStack.TheStack for the stack count. InitializeComponent wires the controls, then
 * Presenter is assigned, then IMainView.Show runs the message loop and Load calls Presenter.Start.
 * Each Get or Should method builds its dialog, shows it modally, reads the result and disposes it.
 * A disabled menu bar doubles as the busy flag that the key handlers test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using BelsaVan.Presenter;
using BelsaVan.Model;
using BelsaVan.Properties;

namespace BelsaVan.View
{
	/// <summary>
	/// メイン画面
	/// </summary>
	public class MainForm : Form, IMainView
	{
		/// <summary>
		/// Set by the code that builds the form; every handler below calls through it, so it must
		/// be assigned before the form is shown.
		/// </summary>
		private MainPresenter m_presenter = null;

		private IContainer components;

		/// <summary>
		/// Its Enabled flag serves as the busy flag. Both KeyDown handlers and the document view's
		/// KeyPress check it before acting, and MenuBarEnabled is its only setter in this class.
		/// </summary>
		private MenuStrip m_mainMenu;
		private ToolStripMenuItem m_documentMenuItem;
		private ToolStripMenuItem m_newDocumentMenuItem;
		private ToolStripMenuItem m_openDocumentMenuItem;
		private ToolStripMenuItem m_saveDocumentMenuItem;
		private ToolStripMenuItem m_saveAsDocumentMenuItem;
		private ToolStripSeparator m_toolStripSeparator1;
		private ToolStripMenuItem m_importDocumentMenuItem;
		private ToolStripMenuItem m_exportDocumentMenuItem;
		private ToolStripSeparator m_toolStripSeparator2;
		private ToolStripMenuItem m_exitDocumentMenuItem;
		private ToolStripMenuItem m_scanMenuItem;
		/// <summary>
		/// Its Enabled state, set through ScanCommandEnabled, also gates the plain Space shortcut
		/// in MainForm_KeyDown.
		/// </summary>
		private ToolStripMenuItem m_scanScanMenuItem;
		/// <summary>
		/// MainForm_KeyDown clicks this item when Escape is pressed during a single scan.
		/// </summary>
		private ToolStripMenuItem m_abortScanScanMenuItem;
		private ToolStripSeparator m_toolStripSeparator4;
		private ToolStripMenuItem m_pageOrientationScanMenuItem;
		private ToolStripMenuItem m_pageMenuItem;
		private ToolStripMenuItem m_pushUpPageMenuItem;
		private ToolStripMenuItem m_pushDownPageMenuItem;
		private ToolStripMenuItem m_deletePageMenuItem;
		private ToolStripMenuItem m_invertPageOrderPageMenuItem;
		private ToolStripMenuItem m_bookmarkMenuItem;
		private ToolStripMenuItem m_newBookmarkMenuItem;
		private ToolStripMenuItem m_deleteBookmarkMenuItem;
		private ToolStripMenuItem m_deleteAllBookmarkMenuItem;
		private ToolStripMenuItem m_navigationMenuItem;
		private ToolStripMenuItem m_pageNavigationMenuItem;
		private ToolStripMenuItem m_headingNavigationMenuItem;
		private ToolStripMenuItem m_bookmarkNavigationMenuItem;
		private ToolStripMenuItem m_findNavigationMenuItem;
		private ToolStripMenuItem m_nextPageNavigationMenuItem;
		private ToolStripMenuItem m_previousPageNavigationMenuItem;
		private ToolStripMenuItem m_goToPageNavigationMenuItem;
		private ToolStripMenuItem m_previousHeadingNavigationMenuItem;
		private ToolStripMenuItem m_nextHeadingNavigationMenuItem;
		private ToolStripMenuItem m_goToHeadingNavigationMenuItem;
		private ToolStripMenuItem m_previousBookmarkNavigationMenuItem;
		private ToolStripMenuItem m_nextBookmarkNavigationMenuItem;
		private ToolStripMenuItem m_goToBookmarkNavigationMenuItem;
		private ToolStripMenuItem m_previousFindNavigationMenuItem;
		private ToolStripMenuItem m_nextFindNavigationMenuItem;
		private ToolStripMenuItem m_findTextFindNavigationMenuItem;
		private ToolStripMenuItem m_settingsMenuItem;
		private ToolStripMenuItem m_columnSeparationSettingsMenuItem;
		private ToolStripMenuItem m_preferredScannerSettingsMenuItem;
		private ToolStripMenuItem m_highlightWhenNavigatingSettingsMenuItem;
		private ToolStripMenuItem m_highlightNewTextSettingsMenuItem;
		private ToolStripMenuItem m_beepWhenRecognitionCompleteSettingsMenuItem;
		private ToolStripMenuItem m_resetSettingsMenuItem;
		private ToolStripMenuItem m_helpMenuItem;
		private ToolStripMenuItem m_introHelpMenuItem;
		private ToolStripMenuItem m_manualHelpMenuItem;
		private ToolStripMenuItem m_infoHelpMenuItem;
		private ToolStripSeparator m_toolStripSeparator3;
		private StatusStrip m_statusStrip;
		/// <summary>
		/// Both status labels have Spring set, so they split the strip's width between them. The
		/// application label is added to the strip first.
		/// </summary>
		private ToolStripStatusLabel m_pageStatusLabel;
		private ToolStripStatusLabel m_applicationStatusLabel;
		private ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// Returned by DocumentView. Its KeyDown and KeyPress are hooked in InitializeComponent,
		/// for the Ctrl+Space shortcut and for dropping typed characters while busy.
		/// </summary>
		private DocumentViewControl m_documentViewControl;

		/// <summary>
		/// The designer-generated setup builds the menus and wires every handler; nothing here can
		/// run before it.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The handlers reach the presenter both through this property and through m_presenter
		/// directly, and both read the same field.
		/// </summary>
		public MainPresenter Presenter
		{
			get { return m_presenter; }
			set { m_presenter = value; }
		}

		/// <summary>
		/// Always the same embedded control, unlike ImportView and ExportView, which build a new
		/// dialog on every read.
		/// </summary>
		public IDocumentView DocumentView
		{
			get { return m_documentViewControl; }
		}

		/// <summary>
		/// Each read creates a new dialog, so callers must keep the instance they got rather than
		/// read this property again.
		/// </summary>
		public IImportView ImportView
		{
			get { return new ImportDialog(); }
		}

		/// <summary>
		/// Each read creates a new dialog, like ImportView.
		/// </summary>
		public IExportView ExportView
		{
			get { return new ExportDialog(); }
		}

		/// <summary>
		/// Starts the message loop on this form and blocks until the form closes, so code after
		/// this call only runs at shutdown.
		/// </summary>
		void IMainView.Show()
		{
			// Explicit implementation, so it is reached only through an IMainView reference. Show
			// called on a MainForm reference is the form's own, which returns at once.
			Application.Run(this);
		}

		private void NewDocumentMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.CreateNewDocument();
		}

		private void OpenDocumentMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.OpenDocument();
		}

		private void SaveDocumentMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.SaveDocument();
		}

		private void SaveAsDocumentMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.SaveAsDocument();
		}

		private void ImportDocumentMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ImportDocument();
		}

		private void ExportDocumentMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ExportDocument();
		}

		private void ExitDocumentMenuItem_Click(object sender, EventArgs e)
		{
			// Close raises FormClosing, so exiting from the menu still goes through the
			// presenter's CloseApplication veto.
			Close();
		}

		private void ScanScanMenuItem_Click(object sender, EventArgs e)
		{
			// Also called directly by the plain Space shortcut in MainForm_KeyDown.
			Presenter.ScanPageAndAppend();
		}

		private void AbortScanScanMenuItem_Click(object sender, EventArgs e)
		{
			// Escape during a single scan reaches this handler too, through PerformClick on the
			// menu item.
			Presenter.AbortScan();
		}

		/// <summary>
		/// KeyPreview is on, so this sees keys before the focused control. The order of the
		/// branches matters. Escape first stops a stack scan or aborts a single scan. Then any
		/// other key during a stack scan triggers the next page. Only outside a stack scan does
		/// Ctrl+Space start one, and plain Space start a single scan.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape during a stack scan ends the stack instead of aborting a single scan.
			if ((Keys.Escape == e.KeyCode) && (this.m_presenter.CurrentApplicationState == MainPresenter.ApplicationState.ScanningStack))
			{
				// Only Handled is set here, without SuppressKeyPress, so a KeyPress for Escape can
				// still follow.
				this.m_presenter.StopScanStack();
				e.Handled = true;
			}
			else if ((Keys.Escape == e.KeyCode) && (this.m_presenter.CurrentApplicationState == MainPresenter.ApplicationState.Scanning))
			{
				// Goes through the menu item rather than the presenter, so the abort takes the
				// same path as a click on that item.
				this.m_abortScanScanMenuItem.PerformClick();
				e.Handled = true;
			}
			else if ((this.m_presenter.CurrentApplicationState == MainPresenter.ApplicationState.ScanningStack))
			{
				// Any key, including Space and Ctrl+Space, lands here during a stack scan, because
				// this branch comes before the Space branches.
				this.m_presenter.ScanNextPageOfStack();
				// SuppressKeyPress keeps the trigger key from also arriving as a KeyPress, so it
				// is not typed into the document view.
				e.SuppressKeyPress = true;
				e.Handled = true;
			}
			else if (e.KeyData == (Keys.Space | Keys.Control) && (m_mainMenu.Enabled))
			{
				// KeyData must equal Control plus Space exactly, so Ctrl+Shift+Space or
				// Ctrl+Alt+Space falls through.
				this.m_presenter.StartScanStack();
				e.SuppressKeyPress = true;
				e.Handled = true;
			}
			else if ((Keys.Space == e.KeyData) && (m_scanScanMenuItem.Enabled) && (m_mainMenu.Enabled))
			{
				// The handler is called directly rather than through PerformClick, so the item's
				// Enabled flag is tested in the condition above. KeyData equal to plain Space
				// means any modifier skips this branch, and SuppressKeyPress is not set.
				this.ScanScanMenuItem_Click(sender, e);
				e.Handled = true;
			}
			else
			{
				// Unmatched keys pass on to the focused control.
				e.Handled = false;
			}

		}

		private void PageOrientationScanMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.NotifyPageOrientation();
		}

		private void PushUpPageMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.PushPageUp();
		}

		private void PushDownPageMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.PushPageDown();
		}

		private void DeletePageMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.DeleteCurrentPage();
		}

		private void InvertPageOrderPageMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.InvertPageOrder();
		}

		private void NewBookmarkMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.CreateNewBookmark();
		}

		private void DeleteBookmarkMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.DeleteBookmark();
		}

		private void DeleteAllBookmarkMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.DeleteAllBookmarks();
		}

		private void FindTextFindNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindText();
		}

		private void PreviousFindNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindPreviousTextInstance();
		}

		private void NextFindNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindNextTextInstance();
		}

		private void GoToBookmarkNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindBookmark();
		}

		private void PreviousBookmarkNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindPreviousBookmark();
		}

		private void NextBookmarkNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindNextBookmark();
		}

		private void GoToHeadingNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindHeading();
		}

		private void PreviousHeadingNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindPreviousHeading();
		}

		private void NextHeadingNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindNextHeading();
		}

		private void GoToPageNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindPage();
		}

		private void PreviousPageNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindPreviousPage();
		}

		private void NextPageNavigationMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.FindNextPage();
		}

		private void ColumnSeparationSettingsMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ToggleColumnSeparation();
		}

		private void PreferredScannerSettingsMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.SelectPreferredScanner();
		}

		private void HighlightWhenNavigatingSettingsMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ToggleHighlightWhenNavigating();
		}

		private void HighlightNewTextSettingsMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ToggleHighlightNewText();
		}

		private void BeepWhenRecognitionCompleteSettingsMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ToggleBeepWhenRecognitionComplete();
		}

		private void ResetSettingsMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ResetSettings();
		}

		private void IntroHelpMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ShowIntro();
		}

		private void ManualHelpMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ShowManual();
		}

		private void InfoHelpMenuItem_Click(object sender, EventArgs e)
		{
			Presenter.ShowInfo();
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			// Load runs once, before the window is first shown, so the presenter sets up commands
			// and status text before the user sees them.
			Presenter.Start();
		}

		/// <summary>
		/// Lets the presenter veto the close, for example when the user cancels a save prompt. A
		/// false result keeps the window open.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!Presenter.CloseApplication())
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// A pageCount of zero or less shows the empty-document text and ignores pageNumber. For
		/// example, page 3 of 10 fills the format string with 3 and 10.
		/// </summary>
		public void UpdatePageNumerationOutput(int pageNumber, int pageCount)
		{
			string pageState = "";
			if (pageCount > 0)
			{
				pageState = string.Format(Resources.StatusTextPageStateNumberAndCount, pageNumber, pageCount);
			}
			else
			{
				pageState = Resources.StatusTextPageStateEmpty;
			}

			m_pageStatusLabel.Text = pageState;

			// Pumps pending messages so the label repaints even while the caller keeps the UI
			// thread busy with long work such as recognition.
			Application.DoEvents();
		}

		/// <summary>
		/// A null or empty path shows only the product name. Otherwise only the file name is shown.
		/// For example, "C:\docs\book.htr" gives "book.htr - " followed by the product name.
		/// </summary>
		public void UpdateDocumentNameOutput(string filePath)
		{
			string mainFormText = Application.ProductName;
			if (!string.IsNullOrEmpty(filePath))
			{
				mainFormText = System.IO.Path.GetFileName(filePath) + " - " + Application.ProductName;
			}
			

			this.Text = mainFormText;
		}

		/// <summary>
		/// Any state not listed clears the label rather than keeping the old text.
		/// </summary>
		public void UpdateApplicationStateOutput(MainPresenter.ApplicationState state)
		{
			string appStateString;
			switch (state)
			{
				case MainPresenter.ApplicationState.Ready:
					appStateString = Resources.StatusTextApplicationStateReady;
					break;
				case MainPresenter.ApplicationState.Recognizing:
					appStateString = Resources.StatusTextApplicationStateRecognising;
					break;
				case MainPresenter.ApplicationState.Scanning:
					appStateString = Resources.StatusTextApplicationStateScanning;
					break;
				case MainPresenter.ApplicationState.ScanningStack:
					appStateString = Resources.StatusTextApplicationStateScanningStack;
					break;
				case MainPresenter.ApplicationState.RecognizingStack:
					appStateString = Resources.StatusTextApplicationStateRecognizingStack;
					break;
				default:
					appStateString = "";
					break;
			}

			m_applicationStatusLabel.Text = appStateString;

			// Pumps messages so the new state text is painted while the caller is still busy.
			Application.DoEvents();
		}

		/// <summary>
		/// Syncs the menu check marks from the stored settings. Call it after any setting changes,
		/// because the toggle handlers do not set Checked themselves.
		/// </summary>
		public void UpdateSettingMenu()
		{
			this.m_columnSeparationSettingsMenuItem.Checked = Settings.Default.ColumnSeparation;
			this.m_highlightWhenNavigatingSettingsMenuItem.Checked = Settings.Default.HighlightWhenNavigating;
			this.m_highlightNewTextSettingsMenuItem.Checked = Settings.Default.HighlightNewText;
			this.m_beepWhenRecognitionCompleteSettingsMenuItem.Checked = Settings.Default.BeepWhenRecognitionComplete;

			// A timed entry is checked only when StackTime matches it exactly and neither the
			// automatic nor the manual mode is set. A stored StackTime that is not one of these
			// eleven values leaves no timed entry checked.
			this.m_oneSecondStackTimeSettingsMenuItem.Checked =		(Properties.Settings.Default.StackTime == 1000)  && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_oneHalfSecondStackTimeSettingsMenuItem.Checked =	(Properties.Settings.Default.StackTime == 1500)  && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_twoSecondStackTimeSettingsMenuItem.Checked =		(Properties.Settings.Default.StackTime == 2000)  && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_twoHalfSecondStackTimeSettingsMenuItem.Checked =	(Properties.Settings.Default.StackTime == 2500)  && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_threeSecondStackTimeSettingsMenuItem.Checked =	(Properties.Settings.Default.StackTime == 3000)  && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_fourSecondStackTimeSettingsMenuItem.Checked =	(Properties.Settings.Default.StackTime == 4000)  && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_fiveSecondStackTimeSettingsMenuItem.Checked =	(Properties.Settings.Default.StackTime == 5000)  && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_sevenSecondStackTimeSettingsMenuItem.Checked =	(Properties.Settings.Default.StackTime == 7000)  && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_tenSecondStackTimeSettingsMenuItem.Checked =		(Properties.Settings.Default.StackTime == 10000) && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_twentySecondStackTimeSettingsMenuItem.Checked =	(Properties.Settings.Default.StackTime == 20000) && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);
			this.m_sixtySecondStackTimeSettingsMenuItem.Checked =	(Properties.Settings.Default.StackTime == 60000) && (!Properties.Settings.Default.StackAutomatic) && (!Properties.Settings.Default.StackManual);

			// These two flags are read on their own, apart from StackTime. If both were set, both
			// entries would show checked.
			this.m_automaticStackTimeSettingsMenuItem.Checked = Properties.Settings.Default.StackAutomatic;
			this.m_manualStackTimeSettingsMenuItem.Checked = Properties.Settings.Default.StackManual;
		}

		/// <summary>
		/// The path is only used to show its file name. Closing the box without choosing, which
		/// gives Cancel, maps to Cancel, as any result other than Yes or No does.
		/// </summary>
		public MainPresenter.YesNoCancel ShouldDocumentChangesSaved(string documentFilePath)
		{
			// Starts as Cancel, so any dialog result other than Yes or No falls through to it.
			MainPresenter.YesNoCancel ret = MainPresenter.YesNoCancel.Cancel;

			// The FileInfo constructor does not touch the disk, but it throws for a null or empty
			// path. Only its Name is used.
			System.IO.FileInfo documentFile = new System.IO.FileInfo(documentFilePath);
			string text = string.Format(Resources.DialogTextSaveChanges, documentFile.Name);
			// No default button is given, so Yes is the default and Enter answers Yes.
			DialogResult result = MessageBox.Show(text, Resources.DialogTitleSaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				ret = MainPresenter.YesNoCancel.Yes;
			}
			else if (result == DialogResult.No)
			{
				ret = MainPresenter.YesNoCancel.No;
			}

			return ret;
		}

		/// <summary>
		/// Same mapping as ShouldDocumentChangesSaved, for a document that has no file path yet.
		/// </summary>
		public MainPresenter.YesNoCancel ShouldDocumentSaved()
		{
			MainPresenter.YesNoCancel ret = MainPresenter.YesNoCancel.Cancel;

			// Format gets no arguments, so the resource text must not contain {0}-style
			// placeholders.
			string text = string.Format(Resources.DialogTextSaveDocument);
			DialogResult result = MessageBox.Show(text, Resources.DialogTitleSaveDocument, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				ret = MainPresenter.YesNoCancel.Yes;
			}
			else if (result == DialogResult.No)
			{
				ret = MainPresenter.YesNoCancel.No;
			}

			return ret;
		}

		/// <summary>
		/// Returns true only when the user picked a file. On cancel, desiredPath stays empty.
		/// </summary>
		public bool GetOpenInfo(out string desiredPath)
		{
			// Set first because an out parameter must be assigned on every path, including cancel.
			desiredPath = string.Empty;

			OpenFileDialog openDialog = new OpenFileDialog();
			// Only .htr files are listed. DefaultExt adds htr when the user types a name without
			// an extension.
			openDialog.Filter = "HTR (*.htr)|*.htr";
			
			openDialog.DefaultExt = "htr";
		
			if (openDialog.ShowDialog() == DialogResult.OK)
			{
				desiredPath = openDialog.FileName;
			}

			// The dialog is created per call and disposed here, after FileName has been copied
			// out.
			openDialog.Dispose();
			openDialog = null;

			// The result follows from the path, so it is true exactly when OK set a non-empty
			// FileName.
			return !(string.Empty == desiredPath);
		}

		/// <summary>
		/// Returns true only when the user confirmed a file name. On cancel, desiredPath stays
		/// empty.
		/// </summary>
		public bool GetSaveInfo(string proposedPath, out string desiredPath)
		{
			desiredPath = string.Empty;

			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.DefaultExt = "htr";

			saveDialog.Filter = "HTR (*.htr)|*.htr";
			saveDialog.AddExtension = true;
			// Keeps the folder the user navigated to as the current directory for later dialogs.
			// The export dialog restores it instead.
			saveDialog.RestoreDirectory = false;

			// Strips the extension so the dialog re-adds the htr extension through AddExtension.
			// For example, "C:\docs\book.htr" is proposed as "C:\docs\book".
			saveDialog.FileName = System.IO.Path.ChangeExtension(proposedPath, null);
			if (saveDialog.ShowDialog() == DialogResult.OK)
			{
				desiredPath = saveDialog.FileName;
			}

			saveDialog.Dispose();
			saveDialog = null;

			return !(string.Empty == desiredPath);
		}

		/// <summary>
		/// The importer is chosen from the picked path's extension, not from the filter index. The
		/// first filter entry lists every supported extension, so the user can pick any importable
		/// file under it.
		/// </summary>
		public bool GetImportInfo(out string desiredPath, out Importer importer)
		{
			desiredPath = string.Empty;
			// Stays null on cancel. On OK it is whatever Importer.GetImporter returns for the
			// chosen path.
			importer = null;

			OpenFileDialog importDialog = new OpenFileDialog();
			importDialog.Title = Resources.DialogTitleImport;

			// fullFilterBuilder is the final string. everyFileBuilder collects all extensions into
			// one pattern, which serves as both the text and the pattern of the first entry.
			StringBuilder fullFilterBuilder = new StringBuilder();
			StringBuilder everyFileBuilder = new StringBuilder();

			bool first = true;
			for (int i = 0; i < Importer.Importers.Count; i++)
			{
				Importer itsImporter = Importer.Importers[i];

				for (int extensionNumber = 0; extensionNumber < itsImporter.FileExtensions.Length; extensionNumber++)
				{
					// The separator goes before every extension except the first. This holds
					// across all importers, so the joined list has no leading or trailing ";".
					if (!first)
					{
						everyFileBuilder.Append(";");
					}

					first = false;

					everyFileBuilder.Append("*.");
					everyFileBuilder.Append(itsImporter.FileExtensions[extensionNumber]);
				}
			}

			// Builds the first entry with the same text for description and pattern. For example,
			// with importers for "txt" and "rtf" it reads "*.txt;*.rtf|*.txt;*.rtf|".
			fullFilterBuilder.Append(everyFileBuilder);

			fullFilterBuilder.Append("|");

			fullFilterBuilder.Append(everyFileBuilder);

			fullFilterBuilder.Append("|");		

			// Adds one entry per importer after the combined one. The "|" goes only between
			// entries, because a trailing one would break the filter string.
			for (int i = 0; i < Importer.Importers.Count; i++)
			{
				Importer itsImporter = Importer.Importers[i];
				fullFilterBuilder.Append(GetImportFilterString(itsImporter));

				if (i < Importer.Importers.Count - 1)
				{
					fullFilterBuilder.Append("|");
				}
			}

			// For example, with importers for txt and rtf the filter reads like
			// "*.txt;*.rtf|*.txt;*.rtf|Text (*.txt) |*.txt|Rich (*.rtf) |*.rtf". FilterIndex 1 is
			// the combined entry.
			importDialog.Filter = fullFilterBuilder.ToString();

			if (importDialog.ShowDialog() == DialogResult.OK)
			{
				desiredPath = importDialog.FileName;
				// Uses the path rather than FilterIndex, because index 1 is the combined entry and
				// would not map to a single importer.
				importer = Importer.GetImporter(desiredPath);
			}

			importDialog.Dispose();
			importDialog = null;

			return !(string.Empty == desiredPath);			
		}

		/// <summary>
		/// Builds one "description|pattern" pair. For example, DisplayName "Text" with extensions
		/// "TXT" and "asc" gives "Text (*.txt;*.asc) |*.txt;*.asc". Extensions are lowercased here,
		/// but not in the combined list of GetImportInfo.
		/// </summary>
		private string GetImportFilterString(Importer importer)
		{
			StringBuilder singleFilterBuilder = new StringBuilder();
			for (int extensionNumber = 0; extensionNumber < importer.FileExtensions.Length; extensionNumber++)
			{
				singleFilterBuilder.Append("*.");
				singleFilterBuilder.Append(importer.FileExtensions[extensionNumber].ToLower());

				// The ";" goes only between extensions, so an importer with no extensions gives an
				// empty pattern and the pair "Name () |".
				if (extensionNumber < importer.FileExtensions.Length - 1)
				{
					singleFilterBuilder.Append(";");
				}
			}

			StringBuilder filterBuilder = new StringBuilder();

			filterBuilder.Append(importer.DisplayName);
			filterBuilder.Append(" (");
			filterBuilder.Append(singleFilterBuilder.ToString());
			filterBuilder.Append(")");
			
			// The space before "|" ends up only in the description text. The pattern after it
			// starts directly with "*.".
			filterBuilder.Append(" |");
			filterBuilder.Append(singleFilterBuilder.ToString());

			return filterBuilder.ToString();
		}

		/// <summary>
		/// Returns true only when the user confirmed a name. The exporter then matches the filter
		/// entry that was selected.
		/// </summary>
		public bool GetExportInfo(string proposedPath, out string desiredPath, out Exporter exporter)
		{
			desiredPath = string.Empty;
			exporter = null;

			SaveFileDialog exportDialog = new SaveFileDialog();
			exportDialog.Title = Resources.DialogTitleExport;

			StringBuilder fullFilterBuilder = new StringBuilder();

			// The entries are added in the same order as Exporter.Exporters, one per exporter. The
			// index lookup below depends on this order.
			for (int i = 0; i < Exporter.Exporters.Count; i++)
			{
				Exporter itsExporter = Exporter.Exporters[i];
				fullFilterBuilder.Append(GetExportFilterString(itsExporter));

				// No "|" follows the last entry. With Exporter.Exporters empty, the filter string
				// is empty.
				if (i < Exporter.Exporters.Count - 1)
				{
					fullFilterBuilder.Append("|");
				}
			}

			exportDialog.Filter = fullFilterBuilder.ToString();
			exportDialog.AddExtension = true;
			exportDialog.RestoreDirectory = true;

			// Strips the extension so AddExtension applies the extension of the selected filter.
			// For example, "C:\docs\book.htr" becomes "C:\docs\book".
			exportDialog.FileName = System.IO.Path.ChangeExtension(proposedPath, null);
			if (exportDialog.ShowDialog() == DialogResult.OK)
			{
				desiredPath = exportDialog.FileName;
				// FilterIndex is 1-based. For example, picking the second entry gives index 2,
				// which selects Exporters[1].
				exporter = Exporter.Exporters[exportDialog.FilterIndex - 1];
			}

			exportDialog.Dispose();
			exportDialog = null;

			return !(string.Empty == desiredPath);
		}

		/// <summary>
		/// Same format as GetImportFilterString, built from the exporter's name and extensions.
		/// </summary>
		private string GetExportFilterString(Exporter exporter)
		{
			StringBuilder singleFilterBuilder = new StringBuilder();
			for (int extensionNumber = 0; extensionNumber < exporter.FileExtensions.Length; extensionNumber++)
			{
				singleFilterBuilder.Append("*.");
				singleFilterBuilder.Append(exporter.FileExtensions[extensionNumber].ToLower());

				if (extensionNumber < exporter.FileExtensions.Length - 1)
				{
					singleFilterBuilder.Append(";");
				}
			}

			StringBuilder filterBuilder = new StringBuilder();

			filterBuilder.Append(exporter.DisplayName);
			filterBuilder.Append(" (");
			filterBuilder.Append(singleFilterBuilder.ToString());
			filterBuilder.Append(")");

			filterBuilder.Append(" |");
			filterBuilder.Append(singleFilterBuilder.ToString());

			return filterBuilder.ToString();
		}

		public bool ShouldRetryToConnectScanner()
		{
			// Only Retry returns true. Cancel and closing the box both give false.
			DialogResult result = MessageBox.Show(Resources.DialogTextNoScannerFound, Resources.DialogTitleNoScannerFound, MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);

			return DialogResult.Retry == result;
		}

		/// <summary>
		/// Orientations that are not listed return without showing any message.
		/// </summary>
		public void NotifyPageOrientation(PageOrientation pageOrientation)
		{
			// Starts empty, but every path that reaches MessageBox.Show has assigned one of the
			// four resource texts.
			string orientationString = string.Empty;

			switch(pageOrientation)
			{
				case PageOrientation.Portrait:
					orientationString = Resources.DialogTextPageOrientationPortrait;
					break;
				case PageOrientation.PortraitUpsideDown:
					orientationString = Resources.DialogTextPageOrientationPortraitUpsideDown;
					break;
				case PageOrientation.Landscape:
					orientationString = Resources.DialogTextPageOrientationLandscape;
					break;
				case PageOrientation.LandscapeUpsideDown:
					orientationString = Resources.DialogTextPageOrientationLandscapeUpsideDown;
					break;
				default:
					return;
			}

			MessageBox.Show(orientationString, Resources.DialogTitlePageOrientation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Maps the stack dialog's buttons to a disposition. OK means recognize, Ignore means
		/// discard, and Retry means scan more. Closing the dialog any other way gives DoNothing.
		/// </summary>
		public MainPresenter.StackDisposition AskForStackDisposition()
		{
			PageStackDialog dialog = new PageStackDialog();

			// The dialog shows the number of images currently held in the shared stack.
			dialog.NumberOfPages = PageStack.TheStack.ImageCount;

			DialogResult result = dialog.ShowDialog();
			// Disposed before the switch, since only the saved result is used after ShowDialog.
			dialog.Dispose();

			switch (result)
			{
				case DialogResult.OK:
					//Recognize Stack
					return MainPresenter.StackDisposition.Recognize;
				case DialogResult.Ignore:
					//discard stack
					return MainPresenter.StackDisposition.Clear;
				case DialogResult.Retry:
					//Scan more pages to the stack
					return MainPresenter.StackDisposition.ScanMore;
				default:
					break;
			}
			return MainPresenter.StackDisposition.DoNothing;
		}

		public void NotifyPageOrientationNoPageAvailable()
		{
			MessageBox.Show(Resources.DialogTextPageOrientationNoPage, Resources.DialogTitlePageOrientation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		public void NotifyNoBookmarks()
		{
			// With only text and caption, the box has a single OK button and no icon, unlike the
			// orientation messages.
			MessageBox.Show(Resources.DialogTextNoBookmarks, Resources.DialogTitleNoBookmarks);
		}
	
		public void NotifyNoHeadings()
		{
			MessageBox.Show(Resources.DialogTextNoHeadings, Resources.DialogTitleNoHeadings);
		}

		/// <summary>
		/// The relative file name is resolved against the process's current directory, not the
		/// executable's folder. Play returns without waiting for the sound to end.
		/// </summary>
		public void NotifyRecognitionComplete()
		{
			System.Media.SoundPlayer player = new System.Media.SoundPlayer("recognition_complete.wav"); 
			player.Play();
		}

		public void NotifyPageIsFirst()
		{
			// Plays the same system sound as NotifyPageIsLast, so the two ends sound alike.
			System.Media.SystemSounds.Asterisk.Play();
		}

		public void NotifyPageIsLast()
		{
			System.Media.SystemSounds.Asterisk.Play();
		}

		/// <summary>
		/// The default button is the second one, No, so pressing Enter does not delete the page.
		/// </summary>
		public bool ShouldCurrentPageDeleted(int pageNumber, int pageCount)
		{
			// The prompt gets the page number and the page count, for example 3 and 10 for the
			// third of ten pages.
			string text = string.Format(Resources.DialogTextDeletePage, pageNumber, pageCount);
			DialogResult result = MessageBox.Show(text, Resources.DialogTitleDeletePage, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			return (DialogResult.Yes == result);
		}

		/// <summary>
		/// Returns true for any result except Cancel. The name is filled in only on OK, so another
		/// result returns true with an empty name.
		/// </summary>
		public bool GetBookmarkToAdd(out string bookmarkName)
		{
			// Assigned first, so the out value is empty for every result except OK.
			bookmarkName = string.Empty;

			NewBookmarkDialog dialog = new NewBookmarkDialog();
			DialogResult result = dialog.ShowDialog();

			if (DialogResult.OK == result)
			{
				bookmarkName = dialog.BookmarkName;
			}

			dialog.Dispose();
			dialog = null;

			return !(DialogResult.Cancel == result);
		}

		public bool ShouldExistingBookmarkReplaced(string bookmarkName)
		{
			string text = string.Format(Resources.DialogTextReplaceBookmark, bookmarkName);
			// No default button is given, so Yes is the default here, unlike the page delete
			// prompt.
			DialogResult result = MessageBox.Show(text, Resources.DialogTitleReplaceBookmark, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
			return (DialogResult.Yes == result);
		}

		/// <summary>
		/// Returns true only when OK was pressed and the dialog reported a non-null selection.
		/// </summary>
		public bool GetBookmarkToDelete(IList<Bookmark> bookmarks, Bookmark proposedBookmark, out Bookmark bookmarkToDelete)
		{
			bookmarkToDelete = null;

			DeleteBookmarkDialog dialog = new DeleteBookmarkDialog();
			dialog.Bookmarks = bookmarks;
			dialog.BookmarkToSelect = proposedBookmark;
			DialogResult result = dialog.ShowDialog();

			if (DialogResult.OK == result)
			{
				bookmarkToDelete = dialog.SelectedBookmark;
			}

			dialog.Dispose();
			dialog = null;

			return !(null == bookmarkToDelete);
		}

		public bool ShouldBookmarkDeleted(Bookmark bookmark)
		{
			// bookmark must not be null, because its Name is read before the box is shown.
			string text = string.Format(Resources.DialogTextDeleteBookmark, bookmark.Name);
			DialogResult result = MessageBox.Show(text, Resources.DialogTitleDeleteBookmark, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			return (DialogResult.Yes == result);
		}

		public bool ShouldAllBookmarksDeleted(int bookmarkCount)
		{
			// The count is passed into the prompt text, for example 4 when four bookmarks would be
			// removed.
			string text = string.Format(Resources.DialogTextDeleteAllBookmarks, bookmarkCount);
			DialogResult result = MessageBox.Show(text, Resources.DialogTitleDeleteAllBookmarks, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			return (DialogResult.Yes == result);
		}

		/// <summary>
		/// The options object passed in is updated in place only on OK. The return value is true
		/// for any result except Cancel.
		/// </summary>
		public bool GetFindTextOptions(FindTextOptions findTextOptions)
		{
			FindTextDialog dialog = new FindTextDialog();
			dialog.SetFindOptions(findTextOptions);
			DialogResult result = dialog.ShowDialog();
			if (DialogResult.OK == result)
			{
				dialog.GetFindOptions(findTextOptions);
			}

			dialog.Dispose();
			dialog = null;

			return !(DialogResult.Cancel == result);
		}

		public void NotifyTextNotFound()
		{
			MessageBox.Show(Resources.DialogTextTextNotFound, Resources.DialogTitleTextNotFound, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		public void NotifySearchReachedStart()
		{
			// The start and the end of the search play the same beep.
			System.Media.SystemSounds.Beep.Play();
		}

		public void NotifySearchReachedEnd()
		{
			System.Media.SystemSounds.Beep.Play();
		}

		/// <summary>
		/// Same contract as GetFindTextOptions. The options object changes only on OK.
		/// </summary>
		public bool GetFindBookmarkOptions(IList<Bookmark> bookmarks, Bookmark proposedBookmark, FindBookmarkOptions findBookmarkOptions)
		{
			FindBookmarkDialog dialog = new FindBookmarkDialog();
			dialog.Bookmarks = bookmarks;
			dialog.BookmarkToSelect = proposedBookmark;
			dialog.SetFindOptions(findBookmarkOptions);
			DialogResult result = dialog.ShowDialog();

			if (DialogResult.OK == result)
			{
				dialog.GetFindOptions(findBookmarkOptions);
			}

			dialog.Dispose();
			dialog = null;

			return !(DialogResult.Cancel == result);
		}

		/// <summary>
		/// Same contract as GetFindTextOptions, for headings.
		/// </summary>
		public bool GetFindHeadingOptions(IList<Heading> headings, Heading proposedHeading, FindHeadingOptions findHeadingOptions)
		{
			FindHeadingDialog dialog = new FindHeadingDialog();
			// FindHeadingDialog reads these two only in its Load handler, which runs inside
			// ShowDialog, so they are set before that call.
			dialog.Headings = headings;
			dialog.HeadingToSelect = proposedHeading;
			dialog.SetFindOptions(findHeadingOptions);
			DialogResult result = dialog.ShowDialog();

			if (DialogResult.OK == result)
			{
				// For headings, this writes the selected heading, or null when the list was empty,
				// and sets the mode to CertainHeading.
				dialog.GetFindOptions(findHeadingOptions);
			}

			dialog.Dispose();
			dialog = null;

			return !(DialogResult.Cancel == result);
		}

		/// <summary>
		/// Same contract as GetFindTextOptions, for pages.
		/// </summary>
		public bool GetFindPageOptions(IList<Page> pages, Page proposedPage, FindPageOptions findPageOptions)
		{
			FindPageDialog dialog = new FindPageDialog();
			dialog.Pages = pages;
			dialog.PageToSelect = proposedPage;
			dialog.SetFindOptions(findPageOptions);
			DialogResult result = dialog.ShowDialog();

			if (DialogResult.OK == result)
			{
				dialog.GetFindOptions(findPageOptions);
			}

			dialog.Dispose();
			dialog = null;

			return !(DialogResult.Cancel == result);
		}

		/// <summary>
		/// preferredScanner keeps the caller's value unless OK is pressed. The result is true for
		/// any outcome except Cancel.
		/// </summary>
		public bool GetPreferredScanner(IList<IScanner> scanners, ref IScanner preferredScanner)
		{
			SelectScannerDialog dialog = new SelectScannerDialog();
			dialog.Scanners = scanners;
			// Seeds the dialog with the caller's current choice before it is shown.
			dialog.PreferredScanner = preferredScanner;
			DialogResult result = dialog.ShowDialog();

			if (DialogResult.OK == result)
			{
				preferredScanner = dialog.PreferredScanner;
			}

			dialog.Dispose();
			dialog = null;

			return !(DialogResult.Cancel == result);
		}

		public bool ShouldSettingsReseted()
		{
			// Only OK returns true. Cancel or closing the box returns false.
			DialogResult result = MessageBox.Show(Resources.DialogTextResetSettings, Resources.DialogTitleResetSettings, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

			return (result == DialogResult.OK);
		}

		public void ShowIntro(string helpFilePath)
		{
			// Opens the help file at the topic named "Intro", so the help file must contain that
			// topic.
			Help.ShowHelp(this, helpFilePath, HelpNavigator.Topic, "Intro");
		}

		public void ShowManual(string helpFilePath)
		{
			// Opens the help file at its table of contents rather than at a named topic.
			Help.ShowHelp(this, helpFilePath, HelpNavigator.TableOfContents);
		}

		public void ShowInfo()
		{
			// Modal, and disposed right away, since nothing is read back from it.
			InfoDialog dialog = new InfoDialog();
			dialog.ShowDialog();
			dialog.Dispose();
		}

		/// <summary>
		/// These Enabled properties have setters only. The presenter pushes command state and never
		/// reads it back from the form.
		/// </summary>
		public bool NewDocumentCommandEnabled
		{ 
			set { m_newDocumentMenuItem.Enabled = value; } 
		}

		public bool OpenDocumentCommandEnabled
		{
			set { m_openDocumentMenuItem.Enabled = value; }
		}

		public bool SaveDocumentCommandEnabled
		{
			set { m_saveDocumentMenuItem.Enabled = value; }
		}

		public bool SaveAsDocumentCommandEnabled
		{
			set { m_saveAsDocumentMenuItem.Enabled = value; }
		}

		public bool ImportDocumentCommandEnabled
		{
			set { m_importDocumentMenuItem.Enabled = value; }
		}

		public bool ExportDocumentCommandEnabled
		{
			set { m_exportDocumentMenuItem.Enabled = value; }
		}

		public bool ScanCommandEnabled
		{
			// Also gates the plain Space shortcut, which checks this item's Enabled flag.
			set { m_scanScanMenuItem.Enabled = value; }
		}

		public bool AbortScanCommandEnabled
		{
			set { m_abortScanScanMenuItem.Enabled = value; }
		}

		public bool PageOrientationCommandEnabled
		{
			set { m_pageOrientationScanMenuItem.Enabled = value; }
		}

		public bool PushUpPageCommandEnabled
		{
			set { m_pushUpPageMenuItem.Enabled = value; }
		}

		public bool PushDownPageCommandEnabled
		{
			set { m_pushDownPageMenuItem.Enabled = value; }
		}

		public bool DeletePageCommandEnabled
		{
			set { m_deletePageMenuItem.Enabled = value; }
		}

		public bool InvertPageOrderCommandEnabled
		{
			set { m_invertPageOrderPageMenuItem.Enabled = value; }
		}

		public bool NewBookmarkCommandEnabled
		{
			set { m_newBookmarkMenuItem.Enabled = value; }
		}

		public bool DeleteBookmarkCommandEnabled
		{
			set { m_deleteBookmarkMenuItem.Enabled = value; }
		}

		public bool DeleteAllBookmarkCommandEnabled
		{
			set { m_deleteAllBookmarkMenuItem.Enabled = value; }
		}

		/// <summary>
		/// The submenu and all three of its commands switch together, so none of them can stay
		/// usable while the group is off.
		/// </summary>
		public bool FindTextCommandsEnabled
		{
			set
			{
				m_findNavigationMenuItem.Enabled = value;
				m_findTextFindNavigationMenuItem.Enabled = value;
				m_previousFindNavigationMenuItem.Enabled = value;
				m_nextFindNavigationMenuItem.Enabled = value;
			}
		}

		/// <summary>
		/// Works like FindTextCommandsEnabled: the bookmark submenu and its three commands switch
		/// together.
		/// </summary>
		public bool FindBookmarkCommandsEnabled
		{
			set
			{
				m_bookmarkNavigationMenuItem.Enabled = value;
				m_nextBookmarkNavigationMenuItem.Enabled = value;
				m_previousBookmarkNavigationMenuItem.Enabled = value;
				m_goToBookmarkNavigationMenuItem.Enabled = value;
			}
		}

		public bool FindHeadingCommandsEnabled
		{
			set
			{
				m_headingNavigationMenuItem.Enabled = value;
				m_goToHeadingNavigationMenuItem.Enabled = value;
				m_previousHeadingNavigationMenuItem.Enabled = value;
				m_nextHeadingNavigationMenuItem.Enabled = value;
			}
		}

		public bool FindPageCommandsEnabled
		{
			set
			{
				m_pageNavigationMenuItem.Enabled = value;
				m_nextPageNavigationMenuItem.Enabled = value;
				m_previousPageNavigationMenuItem.Enabled = value;
				m_goToPageNavigationMenuItem.Enabled = value;
			}
		}

		public bool ColumnSeparationSettingsCommandEnabled
		{
			set { m_columnSeparationSettingsMenuItem.Enabled = value; }
		}

		public bool ResetSettingsCommandEnabled
		{
			set { m_resetSettingsMenuItem.Enabled = value; }
		}

		public bool PreferredScannerSettingsCommandEnabled
		{
			set { m_preferredScannerSettingsMenuItem.Enabled = value; }
		}

		/// <summary>
		/// Disabling the bar also blocks the keyboard shortcuts in MainForm_KeyDown and swallows
		/// typed characters in the document view.
		/// </summary>
		public bool MenuBarEnabled
		{
			set { m_mainMenu.Enabled = value; }
		}

		/// <summary>
		/// While the menu bar is disabled, characters are marked handled so the document view
		/// ignores typing during busy states.
		/// </summary>
		private void m_documentViewControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = !this.m_mainMenu.Enabled;
		}

		#region Stack Scan
		private ToolStripMenuItem m_stackScanMenuItem;
		private ToolStripMenuItem m_startStackScanMenuItem;
		private ToolStripMenuItem m_recognizeStackScanMenuItem;
		private ToolStripMenuItem m_discardStackScanMenuItem;

		private void m_startStackScanMenuItem_Click(object sender, EventArgs e)
		{
			// Makes the same call as the Ctrl+Space shortcut in both KeyDown handlers.
			this.m_presenter.StartScanStack();
		}
		
		private void m_recognizeStackScanMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.StartRecognizeStack();
		}

		private void m_discardStackScanMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.ClearStack();
		}

		#endregion

		#region StackTime

		/// <summary>
		/// The timed handlers below pass milliseconds, for example 2500 for the
		/// two-and-a-half-second item. UpdateSettingMenu checks an item by comparing StackTime with
		/// the same number, so both places must change together.
		/// </summary>
		private ToolStripMenuItem m_stackTimeSettingsMenuItem;
		private ToolStripMenuItem m_oneSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_oneHalfSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_twoSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_twoHalfSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_threeSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_fourSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_fiveSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_sevenSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_tenSecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_twentySecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_sixtySecondStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_manualStackTimeSettingsMenuItem;
		private ToolStripMenuItem m_automaticStackTimeSettingsMenuItem;

		private void m_automaticStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			// Automatic and manual are separate presenter calls, not special StackTime values.
			this.m_presenter.SetStackAutomatic();
		}

		private void m_fiveSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(5000);
		}

		private void m_fourSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(4000);
		}

		private void m_manualStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackManual();
		}

		private void m_oneHalfSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(1500);
		}

		private void m_oneSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(1000);
		}

		private void m_sevenSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(7000);
		}

		private void m_sixtySecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(60000);
		}

		private void m_tenSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(10000);
		}

		private void m_threeSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(3000);
		}

		private void m_twentySecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(20000);
		}

		private void m_twoHalfSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(2500);
		}

		private void m_twoSecondStackTimeSettingsMenuItem_Click(object sender, EventArgs e)
		{
			this.m_presenter.SetStackTime(2000);
		}
		#endregion

		private void MainForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
		}

		/// <summary>
		/// A second place where Ctrl+Space starts a stack scan. It applies the same menu-enabled
		/// rule as the form-level handler.
		/// </summary>
		private void m_documentViewControl_KeyDown(object sender, KeyEventArgs e)
		{
			if ((e.KeyData == (Keys.Space | Keys.Control) && (m_mainMenu.Enabled)))
			{
				this.m_presenter.StartScanStack();
				// No SuppressKeyPress here, unlike the Ctrl+Space branch of MainForm_KeyDown, so
				// the space can still arrive as a KeyPress.
				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}

		/// <summary>
		/// components holds only designer-created components. Dialogs created in the methods above
		/// are disposed where they are used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-style setup. It creates every item, adds them to the seven top menus in display
		/// order and hooks each Click to its handler, with texts and layout taken from the resource
		/// file. It also sets KeyPreview, which MainForm_KeyDown depends on, opens the window
		/// maximized, and hooks Load, FormClosing and the key events.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			this.m_mainMenu = new MenuStrip();
			this.m_documentMenuItem = new ToolStripMenuItem();
			this.m_newDocumentMenuItem = new ToolStripMenuItem();
			this.m_openDocumentMenuItem = new ToolStripMenuItem();
			this.m_saveDocumentMenuItem = new ToolStripMenuItem();
			this.m_saveAsDocumentMenuItem = new ToolStripMenuItem();
			this.m_toolStripSeparator1 = new ToolStripSeparator();
			this.m_importDocumentMenuItem = new ToolStripMenuItem();
			this.m_exportDocumentMenuItem = new ToolStripMenuItem();
			this.m_toolStripSeparator2 = new ToolStripSeparator();
			this.m_exitDocumentMenuItem = new ToolStripMenuItem();
			this.m_scanMenuItem = new ToolStripMenuItem();
			this.m_scanScanMenuItem = new ToolStripMenuItem();
			this.m_abortScanScanMenuItem = new ToolStripMenuItem();
			this.m_toolStripSeparator4 = new ToolStripSeparator();
			this.m_pageOrientationScanMenuItem = new ToolStripMenuItem();
			this.m_stackScanMenuItem = new ToolStripMenuItem();
			this.m_startStackScanMenuItem = new ToolStripMenuItem();
			this.m_recognizeStackScanMenuItem = new ToolStripMenuItem();
			this.m_discardStackScanMenuItem = new ToolStripMenuItem();
			this.m_pageMenuItem = new ToolStripMenuItem();
			this.m_pushUpPageMenuItem = new ToolStripMenuItem();
			this.m_pushDownPageMenuItem = new ToolStripMenuItem();
			this.m_deletePageMenuItem = new ToolStripMenuItem();
			this.m_invertPageOrderPageMenuItem = new ToolStripMenuItem();
			this.m_bookmarkMenuItem = new ToolStripMenuItem();
			this.m_newBookmarkMenuItem = new ToolStripMenuItem();
			this.m_deleteBookmarkMenuItem = new ToolStripMenuItem();
			this.m_deleteAllBookmarkMenuItem = new ToolStripMenuItem();
			this.m_navigationMenuItem = new ToolStripMenuItem();
			this.m_findNavigationMenuItem = new ToolStripMenuItem();
			this.m_findTextFindNavigationMenuItem = new ToolStripMenuItem();
			this.m_previousFindNavigationMenuItem = new ToolStripMenuItem();
			this.m_nextFindNavigationMenuItem = new ToolStripMenuItem();
			this.m_bookmarkNavigationMenuItem = new ToolStripMenuItem();
			this.m_goToBookmarkNavigationMenuItem = new ToolStripMenuItem();
			this.m_previousBookmarkNavigationMenuItem = new ToolStripMenuItem();
			this.m_nextBookmarkNavigationMenuItem = new ToolStripMenuItem();
			this.m_headingNavigationMenuItem = new ToolStripMenuItem();
			this.m_goToHeadingNavigationMenuItem = new ToolStripMenuItem();
			this.m_previousHeadingNavigationMenuItem = new ToolStripMenuItem();
			this.m_nextHeadingNavigationMenuItem = new ToolStripMenuItem();
			this.m_pageNavigationMenuItem = new ToolStripMenuItem();
			this.m_goToPageNavigationMenuItem = new ToolStripMenuItem();
			this.m_previousPageNavigationMenuItem = new ToolStripMenuItem();
			this.m_nextPageNavigationMenuItem = new ToolStripMenuItem();
			this.m_settingsMenuItem = new ToolStripMenuItem();
			this.m_columnSeparationSettingsMenuItem = new ToolStripMenuItem();
			this.m_preferredScannerSettingsMenuItem = new ToolStripMenuItem();
			this.m_highlightWhenNavigatingSettingsMenuItem = new ToolStripMenuItem();
			this.m_highlightNewTextSettingsMenuItem = new ToolStripMenuItem();
			this.m_beepWhenRecognitionCompleteSettingsMenuItem = new ToolStripMenuItem();
			this.m_stackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_oneSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_oneHalfSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_twoSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_twoHalfSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_threeSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_fourSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_fiveSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_sevenSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_tenSecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_twentySecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_sixtySecondStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_manualStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.m_automaticStackTimeSettingsMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.m_resetSettingsMenuItem = new ToolStripMenuItem();
			this.m_helpMenuItem = new ToolStripMenuItem();
			this.m_introHelpMenuItem = new ToolStripMenuItem();
			this.m_manualHelpMenuItem = new ToolStripMenuItem();
			this.m_toolStripSeparator3 = new ToolStripSeparator();
			this.m_infoHelpMenuItem = new ToolStripMenuItem();
			this.m_statusStrip = new StatusStrip();
			this.m_applicationStatusLabel = new ToolStripStatusLabel();
			this.m_pageStatusLabel = new ToolStripStatusLabel();
			this.m_documentViewControl = new DocumentViewControl();
			this.m_mainMenu.SuspendLayout();
			this.m_statusStrip.SuspendLayout();
			this.SuspendLayout();

			// main menu
			resources.ApplyResources(this.m_mainMenu, "m_mainMenu");
			this.m_mainMenu.Items.AddRange(new ToolStripItem[] {
				this.m_documentMenuItem,
				this.m_scanMenuItem,
				this.m_pageMenuItem,
				this.m_bookmarkMenuItem,
				this.m_navigationMenuItem,
				this.m_settingsMenuItem,
				this.m_helpMenuItem});
			this.m_mainMenu.Name = "m_mainMenu";

			// document menu
			resources.ApplyResources(this.m_documentMenuItem, "m_documentMenuItem");
			this.m_documentMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_newDocumentMenuItem,
				this.m_openDocumentMenuItem,
				this.m_saveDocumentMenuItem,
				this.m_saveAsDocumentMenuItem,
				this.m_toolStripSeparator1,
				this.m_importDocumentMenuItem,
				this.m_exportDocumentMenuItem,
				this.m_toolStripSeparator2,
				this.m_exitDocumentMenuItem});
			this.m_documentMenuItem.Name = "m_documentMenuItem";

			resources.ApplyResources(this.m_newDocumentMenuItem, "m_newDocumentMenuItem");
			this.m_newDocumentMenuItem.Name = "m_newDocumentMenuItem";
			this.m_newDocumentMenuItem.Click += new EventHandler(this.NewDocumentMenuItem_Click);

			resources.ApplyResources(this.m_openDocumentMenuItem, "m_openDocumentMenuItem");
			this.m_openDocumentMenuItem.Name = "m_openDocumentMenuItem";
			this.m_openDocumentMenuItem.Click += new EventHandler(this.OpenDocumentMenuItem_Click);

			resources.ApplyResources(this.m_saveDocumentMenuItem, "m_saveDocumentMenuItem");
			this.m_saveDocumentMenuItem.Name = "m_saveDocumentMenuItem";
			this.m_saveDocumentMenuItem.Click += new EventHandler(this.SaveDocumentMenuItem_Click);

			resources.ApplyResources(this.m_saveAsDocumentMenuItem, "m_saveAsDocumentMenuItem");
			this.m_saveAsDocumentMenuItem.Name = "m_saveAsDocumentMenuItem";
			this.m_saveAsDocumentMenuItem.Click += new EventHandler(this.SaveAsDocumentMenuItem_Click);

			resources.ApplyResources(this.m_toolStripSeparator1, "m_toolStripSeparator1");
			this.m_toolStripSeparator1.Name = "m_toolStripSeparator1";

			resources.ApplyResources(this.m_importDocumentMenuItem, "m_importDocumentMenuItem");
			this.m_importDocumentMenuItem.Name = "m_importDocumentMenuItem";
			this.m_importDocumentMenuItem.Click += new EventHandler(this.ImportDocumentMenuItem_Click);

			resources.ApplyResources(this.m_exportDocumentMenuItem, "m_exportDocumentMenuItem");
			this.m_exportDocumentMenuItem.Name = "m_exportDocumentMenuItem";
			this.m_exportDocumentMenuItem.Click += new EventHandler(this.ExportDocumentMenuItem_Click);

			resources.ApplyResources(this.m_toolStripSeparator2, "m_toolStripSeparator2");
			this.m_toolStripSeparator2.Name = "m_toolStripSeparator2";

			resources.ApplyResources(this.m_exitDocumentMenuItem, "m_exitDocumentMenuItem");
			this.m_exitDocumentMenuItem.Name = "m_exitDocumentMenuItem";
			this.m_exitDocumentMenuItem.Click += new EventHandler(this.ExitDocumentMenuItem_Click);

			// scan menu
			resources.ApplyResources(this.m_scanMenuItem, "m_scanMenuItem");
			this.m_scanMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_scanScanMenuItem,
				this.m_abortScanScanMenuItem,
				this.m_toolStripSeparator4,
				this.m_pageOrientationScanMenuItem,
				this.m_stackScanMenuItem});
			this.m_scanMenuItem.Name = "m_scanMenuItem";

			resources.ApplyResources(this.m_scanScanMenuItem, "m_scanScanMenuItem");
			this.m_scanScanMenuItem.Name = "m_scanScanMenuItem";
			this.m_scanScanMenuItem.Click += new EventHandler(this.ScanScanMenuItem_Click);

			resources.ApplyResources(this.m_abortScanScanMenuItem, "m_abortScanScanMenuItem");
			this.m_abortScanScanMenuItem.Name = "m_abortScanScanMenuItem";
			this.m_abortScanScanMenuItem.Click += new EventHandler(this.AbortScanScanMenuItem_Click);

			resources.ApplyResources(this.m_toolStripSeparator4, "m_toolStripSeparator4");
			this.m_toolStripSeparator4.Name = "m_toolStripSeparator4";

			resources.ApplyResources(this.m_pageOrientationScanMenuItem, "m_pageOrientationScanMenuItem");
			this.m_pageOrientationScanMenuItem.Name = "m_pageOrientationScanMenuItem";
			this.m_pageOrientationScanMenuItem.Click += new EventHandler(this.PageOrientationScanMenuItem_Click);

			resources.ApplyResources(this.m_stackScanMenuItem, "m_stackScanMenuItem");
			this.m_stackScanMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_startStackScanMenuItem,
				this.m_recognizeStackScanMenuItem,
				this.m_discardStackScanMenuItem});
			this.m_stackScanMenuItem.Name = "m_stackScanMenuItem";

			resources.ApplyResources(this.m_startStackScanMenuItem, "m_startStackScanMenuItem");
			this.m_startStackScanMenuItem.Name = "m_startStackScanMenuItem";
			this.m_startStackScanMenuItem.Click += new EventHandler(this.m_startStackScanMenuItem_Click);

			resources.ApplyResources(this.m_recognizeStackScanMenuItem, "m_recognizeStackScanMenuItem");
			this.m_recognizeStackScanMenuItem.Name = "m_recognizeStackScanMenuItem";
			this.m_recognizeStackScanMenuItem.Click += new EventHandler(this.m_recognizeStackScanMenuItem_Click);

			resources.ApplyResources(this.m_discardStackScanMenuItem, "m_discardStackScanMenuItem");
			this.m_discardStackScanMenuItem.Name = "m_discardStackScanMenuItem";
			this.m_discardStackScanMenuItem.Click += new EventHandler(this.m_discardStackScanMenuItem_Click);

			// page menu
			resources.ApplyResources(this.m_pageMenuItem, "m_pageMenuItem");
			this.m_pageMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_pushUpPageMenuItem,
				this.m_pushDownPageMenuItem,
				this.m_deletePageMenuItem,
				this.m_invertPageOrderPageMenuItem});
			this.m_pageMenuItem.Name = "m_pageMenuItem";

			resources.ApplyResources(this.m_pushUpPageMenuItem, "m_pushUpPageMenuItem");
			this.m_pushUpPageMenuItem.Name = "m_pushUpPageMenuItem";
			this.m_pushUpPageMenuItem.Click += new EventHandler(this.PushUpPageMenuItem_Click);

			resources.ApplyResources(this.m_pushDownPageMenuItem, "m_pushDownPageMenuItem");
			this.m_pushDownPageMenuItem.Name = "m_pushDownPageMenuItem";
			this.m_pushDownPageMenuItem.Click += new EventHandler(this.PushDownPageMenuItem_Click);

			resources.ApplyResources(this.m_deletePageMenuItem, "m_deletePageMenuItem");
			this.m_deletePageMenuItem.Name = "m_deletePageMenuItem";
			this.m_deletePageMenuItem.Click += new EventHandler(this.DeletePageMenuItem_Click);

			resources.ApplyResources(this.m_invertPageOrderPageMenuItem, "m_invertPageOrderPageMenuItem");
			this.m_invertPageOrderPageMenuItem.Name = "m_invertPageOrderPageMenuItem";
			this.m_invertPageOrderPageMenuItem.Click += new EventHandler(this.InvertPageOrderPageMenuItem_Click);

			// bookmark menu
			resources.ApplyResources(this.m_bookmarkMenuItem, "m_bookmarkMenuItem");
			this.m_bookmarkMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_newBookmarkMenuItem,
				this.m_deleteBookmarkMenuItem,
				this.m_deleteAllBookmarkMenuItem});
			this.m_bookmarkMenuItem.Name = "m_bookmarkMenuItem";

			resources.ApplyResources(this.m_newBookmarkMenuItem, "m_newBookmarkMenuItem");
			this.m_newBookmarkMenuItem.Name = "m_newBookmarkMenuItem";
			this.m_newBookmarkMenuItem.Click += new EventHandler(this.NewBookmarkMenuItem_Click);

			resources.ApplyResources(this.m_deleteBookmarkMenuItem, "m_deleteBookmarkMenuItem");
			this.m_deleteBookmarkMenuItem.Name = "m_deleteBookmarkMenuItem";
			this.m_deleteBookmarkMenuItem.Click += new EventHandler(this.DeleteBookmarkMenuItem_Click);

			resources.ApplyResources(this.m_deleteAllBookmarkMenuItem, "m_deleteAllBookmarkMenuItem");
			this.m_deleteAllBookmarkMenuItem.Name = "m_deleteAllBookmarkMenuItem";
			this.m_deleteAllBookmarkMenuItem.Click += new EventHandler(this.DeleteAllBookmarkMenuItem_Click);

			// navigation menu
			resources.ApplyResources(this.m_navigationMenuItem, "m_navigationMenuItem");
			this.m_navigationMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_findNavigationMenuItem,
				this.m_bookmarkNavigationMenuItem,
				this.m_headingNavigationMenuItem,
				this.m_pageNavigationMenuItem});
			this.m_navigationMenuItem.Name = "m_navigationMenuItem";

			resources.ApplyResources(this.m_findNavigationMenuItem, "m_findNavigationMenuItem");
			this.m_findNavigationMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_findTextFindNavigationMenuItem,
				this.m_previousFindNavigationMenuItem,
				this.m_nextFindNavigationMenuItem});
			this.m_findNavigationMenuItem.Name = "m_findNavigationMenuItem";

			resources.ApplyResources(this.m_findTextFindNavigationMenuItem, "m_findTextFindNavigationMenuItem");
			this.m_findTextFindNavigationMenuItem.Name = "m_findTextFindNavigationMenuItem";
			this.m_findTextFindNavigationMenuItem.Click += new EventHandler(this.FindTextFindNavigationMenuItem_Click);

			resources.ApplyResources(this.m_previousFindNavigationMenuItem, "m_previousFindNavigationMenuItem");
			this.m_previousFindNavigationMenuItem.Name = "m_previousFindNavigationMenuItem";
			this.m_previousFindNavigationMenuItem.Click += new EventHandler(this.PreviousFindNavigationMenuItem_Click);

			resources.ApplyResources(this.m_nextFindNavigationMenuItem, "m_nextFindNavigationMenuItem");
			this.m_nextFindNavigationMenuItem.Name = "m_nextFindNavigationMenuItem";
			this.m_nextFindNavigationMenuItem.Click += new EventHandler(this.NextFindNavigationMenuItem_Click);

			resources.ApplyResources(this.m_bookmarkNavigationMenuItem, "m_bookmarkNavigationMenuItem");
			this.m_bookmarkNavigationMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_goToBookmarkNavigationMenuItem,
				this.m_previousBookmarkNavigationMenuItem,
				this.m_nextBookmarkNavigationMenuItem});
			this.m_bookmarkNavigationMenuItem.Name = "m_bookmarkNavigationMenuItem";

			resources.ApplyResources(this.m_goToBookmarkNavigationMenuItem, "m_goToBookmarkNavigationMenuItem");
			this.m_goToBookmarkNavigationMenuItem.Name = "m_goToBookmarkNavigationMenuItem";
			this.m_goToBookmarkNavigationMenuItem.Click += new EventHandler(this.GoToBookmarkNavigationMenuItem_Click);

			resources.ApplyResources(this.m_previousBookmarkNavigationMenuItem, "m_previousBookmarkNavigationMenuItem");
			this.m_previousBookmarkNavigationMenuItem.Name = "m_previousBookmarkNavigationMenuItem";
			this.m_previousBookmarkNavigationMenuItem.Click += new EventHandler(this.PreviousBookmarkNavigationMenuItem_Click);

			resources.ApplyResources(this.m_nextBookmarkNavigationMenuItem, "m_nextBookmarkNavigationMenuItem");
			this.m_nextBookmarkNavigationMenuItem.Name = "m_nextBookmarkNavigationMenuItem";
			this.m_nextBookmarkNavigationMenuItem.Click += new EventHandler(this.NextBookmarkNavigationMenuItem_Click);

			resources.ApplyResources(this.m_headingNavigationMenuItem, "m_headingNavigationMenuItem");
			this.m_headingNavigationMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_goToHeadingNavigationMenuItem,
				this.m_previousHeadingNavigationMenuItem,
				this.m_nextHeadingNavigationMenuItem});
			this.m_headingNavigationMenuItem.Name = "m_headingNavigationMenuItem";

			resources.ApplyResources(this.m_goToHeadingNavigationMenuItem, "m_goToHeadingNavigationMenuItem");
			this.m_goToHeadingNavigationMenuItem.Name = "m_goToHeadingNavigationMenuItem";
			this.m_goToHeadingNavigationMenuItem.Click += new EventHandler(this.GoToHeadingNavigationMenuItem_Click);

			resources.ApplyResources(this.m_previousHeadingNavigationMenuItem, "m_previousHeadingNavigationMenuItem");
			this.m_previousHeadingNavigationMenuItem.Name = "m_previousHeadingNavigationMenuItem";
			this.m_previousHeadingNavigationMenuItem.Click += new EventHandler(this.PreviousHeadingNavigationMenuItem_Click);

			resources.ApplyResources(this.m_nextHeadingNavigationMenuItem, "m_nextHeadingNavigationMenuItem");
			this.m_nextHeadingNavigationMenuItem.Name = "m_nextHeadingNavigationMenuItem";
			this.m_nextHeadingNavigationMenuItem.Click += new EventHandler(this.NextHeadingNavigationMenuItem_Click);

			resources.ApplyResources(this.m_pageNavigationMenuItem, "m_pageNavigationMenuItem");
			this.m_pageNavigationMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_goToPageNavigationMenuItem,
				this.m_previousPageNavigationMenuItem,
				this.m_nextPageNavigationMenuItem});
			this.m_pageNavigationMenuItem.Name = "m_pageNavigationMenuItem";

			resources.ApplyResources(this.m_goToPageNavigationMenuItem, "m_goToPageNavigationMenuItem");
			this.m_goToPageNavigationMenuItem.Name = "m_goToPageNavigationMenuItem";
			this.m_goToPageNavigationMenuItem.Click += new EventHandler(this.GoToPageNavigationMenuItem_Click);

			resources.ApplyResources(this.m_previousPageNavigationMenuItem, "m_previousPageNavigationMenuItem");
			this.m_previousPageNavigationMenuItem.Name = "m_previousPageNavigationMenuItem";
			this.m_previousPageNavigationMenuItem.Click += new EventHandler(this.PreviousPageNavigationMenuItem_Click);

			resources.ApplyResources(this.m_nextPageNavigationMenuItem, "m_nextPageNavigationMenuItem");
			this.m_nextPageNavigationMenuItem.Name = "m_nextPageNavigationMenuItem";
			this.m_nextPageNavigationMenuItem.Click += new EventHandler(this.NextPageNavigationMenuItem_Click);

			// settings menu
			resources.ApplyResources(this.m_settingsMenuItem, "m_settingsMenuItem");
			this.m_settingsMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_columnSeparationSettingsMenuItem,
				this.m_preferredScannerSettingsMenuItem,
				this.m_highlightWhenNavigatingSettingsMenuItem,
				this.m_highlightNewTextSettingsMenuItem,
				this.m_beepWhenRecognitionCompleteSettingsMenuItem,
				this.m_stackTimeSettingsMenuItem,
				this.toolStripSeparator1,
				this.m_resetSettingsMenuItem});
			this.m_settingsMenuItem.Name = "m_settingsMenuItem";

			resources.ApplyResources(this.m_columnSeparationSettingsMenuItem, "m_columnSeparationSettingsMenuItem");
			this.m_columnSeparationSettingsMenuItem.Name = "m_columnSeparationSettingsMenuItem";
			this.m_columnSeparationSettingsMenuItem.Click += new EventHandler(this.ColumnSeparationSettingsMenuItem_Click);

			resources.ApplyResources(this.m_preferredScannerSettingsMenuItem, "m_preferredScannerSettingsMenuItem");
			this.m_preferredScannerSettingsMenuItem.Name = "m_preferredScannerSettingsMenuItem";
			this.m_preferredScannerSettingsMenuItem.Click += new EventHandler(this.PreferredScannerSettingsMenuItem_Click);

			resources.ApplyResources(this.m_highlightWhenNavigatingSettingsMenuItem, "m_highlightWhenNavigatingSettingsMenuItem");
			this.m_highlightWhenNavigatingSettingsMenuItem.Name = "m_highlightWhenNavigatingSettingsMenuItem";
			this.m_highlightWhenNavigatingSettingsMenuItem.Click += new EventHandler(this.HighlightWhenNavigatingSettingsMenuItem_Click);

			resources.ApplyResources(this.m_highlightNewTextSettingsMenuItem, "m_highlightNewTextSettingsMenuItem");
			this.m_highlightNewTextSettingsMenuItem.Name = "m_highlightNewTextSettingsMenuItem";
			this.m_highlightNewTextSettingsMenuItem.Click += new EventHandler(this.HighlightNewTextSettingsMenuItem_Click);

			resources.ApplyResources(this.m_beepWhenRecognitionCompleteSettingsMenuItem, "m_beepWhenRecognitionCompleteSettingsMenuItem");
			this.m_beepWhenRecognitionCompleteSettingsMenuItem.Name = "m_beepWhenRecognitionCompleteSettingsMenuItem";
			this.m_beepWhenRecognitionCompleteSettingsMenuItem.Click += new EventHandler(this.BeepWhenRecognitionCompleteSettingsMenuItem_Click);

			resources.ApplyResources(this.m_stackTimeSettingsMenuItem, "m_stackTimeSettingsMenuItem");
			this.m_stackTimeSettingsMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_oneSecondStackTimeSettingsMenuItem,
				this.m_oneHalfSecondStackTimeSettingsMenuItem,
				this.m_twoSecondStackTimeSettingsMenuItem,
				this.m_twoHalfSecondStackTimeSettingsMenuItem,
				this.m_threeSecondStackTimeSettingsMenuItem,
				this.m_fourSecondStackTimeSettingsMenuItem,
				this.m_fiveSecondStackTimeSettingsMenuItem,
				this.m_sevenSecondStackTimeSettingsMenuItem,
				this.m_tenSecondStackTimeSettingsMenuItem,
				this.m_twentySecondStackTimeSettingsMenuItem,
				this.m_sixtySecondStackTimeSettingsMenuItem,
				this.m_manualStackTimeSettingsMenuItem,
				this.m_automaticStackTimeSettingsMenuItem});
			this.m_stackTimeSettingsMenuItem.Name = "m_stackTimeSettingsMenuItem";

			resources.ApplyResources(this.m_oneSecondStackTimeSettingsMenuItem, "m_oneSecondStackTimeSettingsMenuItem");
			this.m_oneSecondStackTimeSettingsMenuItem.Name = "m_oneSecondStackTimeSettingsMenuItem";
			this.m_oneSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_oneSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_oneHalfSecondStackTimeSettingsMenuItem, "m_oneHalfSecondStackTimeSettingsMenuItem");
			this.m_oneHalfSecondStackTimeSettingsMenuItem.Name = "m_oneHalfSecondStackTimeSettingsMenuItem";
			this.m_oneHalfSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_oneHalfSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_twoSecondStackTimeSettingsMenuItem, "m_twoSecondStackTimeSettingsMenuItem");
			this.m_twoSecondStackTimeSettingsMenuItem.Name = "m_twoSecondStackTimeSettingsMenuItem";
			this.m_twoSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_twoSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_twoHalfSecondStackTimeSettingsMenuItem, "m_twoHalfSecondStackTimeSettingsMenuItem");
			this.m_twoHalfSecondStackTimeSettingsMenuItem.Name = "m_twoHalfSecondStackTimeSettingsMenuItem";
			this.m_twoHalfSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_twoHalfSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_threeSecondStackTimeSettingsMenuItem, "m_threeSecondStackTimeSettingsMenuItem");
			this.m_threeSecondStackTimeSettingsMenuItem.Name = "m_threeSecondStackTimeSettingsMenuItem";
			this.m_threeSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_threeSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_fourSecondStackTimeSettingsMenuItem, "m_fourSecondStackTimeSettingsMenuItem");
			this.m_fourSecondStackTimeSettingsMenuItem.Name = "m_fourSecondStackTimeSettingsMenuItem";
			this.m_fourSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_fourSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_fiveSecondStackTimeSettingsMenuItem, "m_fiveSecondStackTimeSettingsMenuItem");
			this.m_fiveSecondStackTimeSettingsMenuItem.Name = "m_fiveSecondStackTimeSettingsMenuItem";
			this.m_fiveSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_fiveSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_sevenSecondStackTimeSettingsMenuItem, "m_sevenSecondStackTimeSettingsMenuItem");
			this.m_sevenSecondStackTimeSettingsMenuItem.Name = "m_sevenSecondStackTimeSettingsMenuItem";
			this.m_sevenSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_sevenSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_tenSecondStackTimeSettingsMenuItem, "m_tenSecondStackTimeSettingsMenuItem");
			this.m_tenSecondStackTimeSettingsMenuItem.Name = "m_tenSecondStackTimeSettingsMenuItem";
			this.m_tenSecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_tenSecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_twentySecondStackTimeSettingsMenuItem, "m_twentySecondStackTimeSettingsMenuItem");
			this.m_twentySecondStackTimeSettingsMenuItem.Name = "m_twentySecondStackTimeSettingsMenuItem";
			this.m_twentySecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_twentySecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_sixtySecondStackTimeSettingsMenuItem, "m_sixtySecondStackTimeSettingsMenuItem");
			this.m_sixtySecondStackTimeSettingsMenuItem.Name = "m_sixtySecondStackTimeSettingsMenuItem";
			this.m_sixtySecondStackTimeSettingsMenuItem.Click += new EventHandler(this.m_sixtySecondStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_manualStackTimeSettingsMenuItem, "m_manualStackTimeSettingsMenuItem");
			this.m_manualStackTimeSettingsMenuItem.Name = "m_manualStackTimeSettingsMenuItem";
			this.m_manualStackTimeSettingsMenuItem.Click += new EventHandler(this.m_manualStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.m_automaticStackTimeSettingsMenuItem, "m_automaticStackTimeSettingsMenuItem");
			this.m_automaticStackTimeSettingsMenuItem.Name = "m_automaticStackTimeSettingsMenuItem";
			this.m_automaticStackTimeSettingsMenuItem.Click += new EventHandler(this.m_automaticStackTimeSettingsMenuItem_Click);

			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";

			resources.ApplyResources(this.m_resetSettingsMenuItem, "m_resetSettingsMenuItem");
			this.m_resetSettingsMenuItem.Name = "m_resetSettingsMenuItem";
			this.m_resetSettingsMenuItem.Click += new EventHandler(this.ResetSettingsMenuItem_Click);

			// help menu
			resources.ApplyResources(this.m_helpMenuItem, "m_helpMenuItem");
			this.m_helpMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.m_introHelpMenuItem,
				this.m_manualHelpMenuItem,
				this.m_toolStripSeparator3,
				this.m_infoHelpMenuItem});
			this.m_helpMenuItem.Name = "m_helpMenuItem";

			resources.ApplyResources(this.m_introHelpMenuItem, "m_introHelpMenuItem");
			this.m_introHelpMenuItem.Name = "m_introHelpMenuItem";
			this.m_introHelpMenuItem.Click += new EventHandler(this.IntroHelpMenuItem_Click);

			resources.ApplyResources(this.m_manualHelpMenuItem, "m_manualHelpMenuItem");
			this.m_manualHelpMenuItem.Name = "m_manualHelpMenuItem";
			this.m_manualHelpMenuItem.Click += new EventHandler(this.ManualHelpMenuItem_Click);

			resources.ApplyResources(this.m_toolStripSeparator3, "m_toolStripSeparator3");
			this.m_toolStripSeparator3.Name = "m_toolStripSeparator3";

			resources.ApplyResources(this.m_infoHelpMenuItem, "m_infoHelpMenuItem");
			this.m_infoHelpMenuItem.Name = "m_infoHelpMenuItem";
			this.m_infoHelpMenuItem.Click += new EventHandler(this.InfoHelpMenuItem_Click);

			// status strip
			resources.ApplyResources(this.m_statusStrip, "m_statusStrip");
			this.m_statusStrip.Items.AddRange(new ToolStripItem[] {
				this.m_applicationStatusLabel,
				this.m_pageStatusLabel});
			this.m_statusStrip.Name = "m_statusStrip";

			resources.ApplyResources(this.m_applicationStatusLabel, "m_applicationStatusLabel");
			this.m_applicationStatusLabel.Name = "m_applicationStatusLabel";
			this.m_applicationStatusLabel.Spring = true;

			resources.ApplyResources(this.m_pageStatusLabel, "m_pageStatusLabel");
			this.m_pageStatusLabel.Name = "m_pageStatusLabel";
			this.m_pageStatusLabel.Spring = true;

			// document view
			resources.ApplyResources(this.m_documentViewControl, "m_documentViewControl");
			this.m_documentViewControl.Name = "m_documentViewControl";
			this.m_documentViewControl.KeyPress += new KeyPressEventHandler(this.m_documentViewControl_KeyPress);
			this.m_documentViewControl.KeyDown += new KeyEventHandler(this.m_documentViewControl_KeyDown);

			// form
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.m_documentViewControl);
			this.Controls.Add(this.m_statusStrip);
			this.Controls.Add(this.m_mainMenu);
			this.KeyPreview = true;
			this.Name = "MainForm";
			this.WindowState = FormWindowState.Maximized;
			this.Load += new EventHandler(this.MainForm_Load);
			this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
			this.PreviewKeyDown += new PreviewKeyDownEventHandler(this.MainForm_PreviewKeyDown);
			this.KeyDown += new KeyEventHandler(this.MainForm_KeyDown);
			this.m_mainMenu.ResumeLayout(false);
			this.m_mainMenu.PerformLayout();
			this.m_statusStrip.ResumeLayout(false);
			this.m_statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
