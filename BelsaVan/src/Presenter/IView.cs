using System.Collections.Generic;
using BelsaVan.Model;
using System;

namespace BelsaVan.Presenter
{
	///<summary>
	///Document view interface.
	///</summary>
	public interface IDocumentView
	{
		///<summary>Presenter for view.</summary>
		DocumentPresenter Presenter { set;}

		///<summary>Set text in view.</summary>
		string DocumentText { set;}

		///<summary>Cursor start.</summary>
		int CursorStart { get; }

		///<summary>Cursor length.</summary>
		int CursorLength { get; }

		///<summary>Set cursor.</summary>
		void SetCursor(int cursorStart, int cursorLength);

		///<summary>Select heading.</summary>
		void Mark(Heading heading);

		///<summary>Deselect heading.</summary>
		void Unmark(Heading heading);

		///<summary>Select bookmark.</summary>
		void Mark(Bookmark bookmark);

		///<summary>Deselect bookmark.</summary>
		void Unmark(Bookmark bookmark);

		///<summary>
		///Appends documents text.
		///<param name="text">New document text to be appended.</param>
		///</summary>
		void AppendDocumentText(string text);
	}

	///<summary>
	///Export view interface.
	///</summary>
	public interface IExportView
	{
		///<summary>Presenter for view.</summary>
		ExportPresenter Presenter { set;}

		///<summary>Set file name.</summary>
		string FileName { set;}

		///<summary>Set progress.</summary>
		int Progress { set;}

		///<summary>Show view.</summary>
		void Show();

		///<summary>Close view.</summary>
		void Close();

		///<summary>Notify that file format is not supported.</summary>
		void NotifyFileFormatNotSupported();

		///<summary>Notify that something has failed while exporting.</summary>
		void NotifyExportingFailed(string errorMessage);
	}

	///<summary>
	///Import View interface.
	///</summary>
	public interface IImportView
	{
		///<summary>Presenter for view.</summary>
		ImportPresenter Presenter { set;}

		///<summary>Set file name.</summary>
		string FileName { set;}

		///<summary>Set progress.</summary>
		int Progress { set;}

		///<summary>Show view.</summary>
		void Show();

		///<summary>Close view.</summary>
		void Close();

		///<summary>Notify that file format is not supported</summary>
		void NotifyFileFormatNotSupported();

		///<summary>Notify that importing has failed.</summary>
		///<param name="errorMessage">Error message.</param>
		void NotifyImportingFailed(string errorMessage);

		///<summary>CancelCommandEnabled.</summary>
		bool CancelCommandEnabled { set; }
	}

	///<summary>
	///Main view interface.
	///</summary>
	public interface IMainView
	{
		///<summary>Main presenter.</summary>
		MainPresenter Presenter { set;}

		///<summary>Document view.</summary>
		IDocumentView DocumentView { get;}

		///<summary>Import view.</summary>
		IImportView ImportView { get;}

		///<summary>Export view.</summary>
		IExportView ExportView { get;}

		///<summary> Show view.</summary>
		void Show();

		///<summary>Should document changes saved.</summary>
		MainPresenter.YesNoCancel ShouldDocumentChangesSaved(string documentFilePath);

		///<summary>Should document saved.</summary>
		MainPresenter.YesNoCancel ShouldDocumentSaved();

		///<summary>Get open information.</summary>
		bool GetOpenInfo(out string desiredPath);

		///<summary>Get save information.</summary>
		bool GetSaveInfo(string proposedPath, out string desiredPath);

		///<summary>Get import information.</summary>
		bool GetImportInfo(out string desiredPath, out Importer importer);

		///<summary>Get export information.</summary>
		bool GetExportInfo(string proposedPath, out string desiredPath, out Exporter exporter);

		///<summary>Ask that should scanner connection retrieved.</summary>
		bool ShouldRetryToConnectScanner();

		///<summary>Notify page orientation.</summary>
		///<param name="pageOrientation">Page orientation.</param>
		void NotifyPageOrientation(PageOrientation pageOrientation);

		///<summary>Notify page orientation no page available.</summary>
		void NotifyPageOrientationNoPageAvailable();

		///<summary>Notify recognition is complete.</summary>
		void NotifyRecognitionComplete();

		/// <summary>
		/// Asks the user what to do with the pages still waiting in the stack; the answer is a
		/// MainPresenter.StackDisposition.
		/// </summary>
		MainPresenter.StackDisposition AskForStackDisposition();

		///<summary>Notify that page is first.</summary>
		void NotifyPageIsFirst();

		///<summary>Notify that page is last.</summary>
		void NotifyPageIsLast();

		///<summary>Should current page deleted.</summary>
		bool ShouldCurrentPageDeleted(int pageNumber, int pageCount);

		///<summary>Get bookmark to add.</summary>
		bool GetBookmarkToAdd(out string bookmarkName);

		///<summary>Should existing bookmark replaced.</summary>
		bool ShouldExistingBookmarkReplaced(string bookmarkName);

		///<summary>Get bookmark to delete.</summary>
		bool GetBookmarkToDelete(IList<Bookmark> bookmarks, Bookmark proposedBookmark, out Bookmark bookmarkToDelete);

		///<summary>Should bookmark delete.</summary>
		bool ShouldBookmarkDeleted(Bookmark bookmark);

		///<summary>Should all bookmarks deleted.</summary>
		bool ShouldAllBookmarksDeleted(int bookmarkCount);

		///<summary>Notify that no had bookmarks.</summary>
		void NotifyNoBookmarks();

		///<summary>Get find text options.</summary>
		bool GetFindTextOptions(FindTextOptions findTextOptions);

		///<summary>Notify text not found.</summary>
		void NotifyTextNotFound();

		///<summary>Notify search reached start.</summary>
		void NotifySearchReachedStart();

		///<summary>Notify search reached end.</summary>
		void NotifySearchReachedEnd();

		///<summary>Get find bookmark options.</summary>
		/// 
		/// <param name="bookmarks">list of bookmarks</param>
		/// <param name="proposedBookmark">proposed bookmarks</param>
		/// <param name="findBookmarkOptions">options for the bookmark search</param>
		bool GetFindBookmarkOptions(IList<Bookmark> bookmarks, Bookmark proposedBookmark, FindBookmarkOptions findBookmarkOptions);

		///<summary>Get find heading options.</summary>
		bool GetFindHeadingOptions(IList<Heading> headings, Heading proposedHeading, FindHeadingOptions findHeadingOptions);

		///<summary>Get find page options.</summary>
		bool GetFindPageOptions(IList<Page> pages, Page proposedPage, FindPageOptions findPageOptions);

		///<summary>Notify that no headings found.</summary>
		void NotifyNoHeadings();

		///<summary>Get preferred scanner</summary>
		bool GetPreferredScanner(IList<IScanner> scanners, ref IScanner preferredScanner);

		///<summary>Should settings reseted.</summary>
		bool ShouldSettingsReseted();

		///<summary>Show info.</summary>
		void ShowInfo();

		///<summary>Show intro.</summary>
		///<param name="helpFilePath">Path to main help file.</param>
		void ShowIntro(string helpFilePath);
		
		///<summary>Show manual.</summary>
		///<param name="helpFilePath">Path to main help file.</param>
		void ShowManual(string helpFilePath);

		///<summary>Update document numeration output.</summary>
		///<param name="pageNumber">Page number.</param>
		///<param name="pageCount">Page count.</param>
		void UpdatePageNumerationOutput(int pageNumber, int pageCount);

		///<summary>Update document name.</summary>
		void UpdateDocumentNameOutput(string filePath);

		///<summary>Notify kind of action has began.</summary>
		///<param name="state">Kind of action name.</param>
		void UpdateApplicationStateOutput(MainPresenter.ApplicationState state);

		///<summary>
		///Update setting menu.
		///</summary>
		void UpdateSettingMenu();

		///<summary>Set New Document command.</summary>
		bool NewDocumentCommandEnabled { set; }

		///<summary>Set Open Document command.</summary>
		bool OpenDocumentCommandEnabled { set; }

		///<summary>Set Save Document command.</summary>
		bool SaveDocumentCommandEnabled { set; }

		///<summary>Set SaveAs Document command.</summary>
		bool SaveAsDocumentCommandEnabled { set; }

		///<summary>Set Import Document command.</summary>
		bool ImportDocumentCommandEnabled { set; }

		///<summary>Set Export Document command.</summary>
		bool ExportDocumentCommandEnabled { set; }

		///<summary>Set Scan command.</summary>
		bool ScanCommandEnabled { set; }

		///<summary>Set Abort Scan command.</summary>
		bool AbortScanCommandEnabled { set; }

		///<summary>Set Page Orientation command.</summary>
		bool PageOrientationCommandEnabled { set; }

		///<summary>Set Push Up Page command.</summary>
		bool PushUpPageCommandEnabled { set; }

		///<summary>Set Push Down Page command.</summary>
		bool PushDownPageCommandEnabled { set; }

		///<summary>Set Delete Page command.</summary>
		bool DeletePageCommandEnabled { set; }

		///<summary>Set Invert Page Order command.</summary>
		bool InvertPageOrderCommandEnabled { set; }

		///<summary>Set New Bookmark command.</summary>
		bool NewBookmarkCommandEnabled { set; }

		///<summary>Set Delete Bookmark command.</summary>
		bool DeleteBookmarkCommandEnabled { set; }

		///<summary>Set Delete All Bookmarks command.</summary>
		bool DeleteAllBookmarkCommandEnabled { set; }

		///<summary>Set Find Text commands.</summary>
		bool FindTextCommandsEnabled { set; }

		///<summary>Set Find Bookmark commands.</summary>
		bool FindBookmarkCommandsEnabled { set; }

		///<summary>Set Find Heading commands.</summary>
		bool FindHeadingCommandsEnabled { set; }

		///<summary>Set Find Page commands.</summary>
		bool FindPageCommandsEnabled { set; }

		///<summary>Set Column Separation Settings command.</summary>
		bool ColumnSeparationSettingsCommandEnabled { set; }

		///<summary>Set Reset Settings command.</summary>
		bool ResetSettingsCommandEnabled { set; }

		///<summary>Show PreferredScanner Settings command.</summary>
		bool PreferredScannerSettingsCommandEnabled { set;}
		
		///<summary>Show the Menubar if disabled.</summary>
		bool MenuBarEnabled { set;}
	}
}
