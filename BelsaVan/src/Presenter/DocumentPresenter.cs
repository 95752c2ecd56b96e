/*
 * Keeps a document view in step with whichever document is current. It subscribes to the static
 * replace events, moves its per-document handlers from the outgoing document to the incoming one,
 * and then pushes the new text, heading and bookmark marks, and cursor to the view. Appended
 * pages, bookmark changes and cursor moves are forwarded as they occur, and cursor positions from
 * the view go back to the document.
 */
using System;
using BelsaVan.Model;
using BelsaVan.Properties;

namespace BelsaVan.Presenter
{
    public class DocumentPresenter
    {
        IDocumentView m_view;


        //////////////////////////
        // Initialization stuff //
        //////////////////////////
        public DocumentPresenter(IDocumentView view)
        {
            m_view = view;
            m_view.Presenter = this;

            Document.CurrentDocumentReplacing += new System.EventHandler(this.OnCurrentDocumentReplacing);
            Document.CurrentDocumentReplaced += new System.EventHandler(this.OnCurrentDocumentReplaced);
        }


        /// <summary>
        /// Sets the currently viewed document position.
        /// </summary>
        public int DocumentPosition
        {
            set
            {
                if( Document.CurrentDocument != null )
                {
                    Document.CurrentDocument.SetCursor(value);
                }
            }
        }


        public void OnCurrentDocumentReplacing(object sender, EventArgs e)
        {
            // Removing with a fresh delegate works because removal matches on target object and
            // method. This set must mirror the five handlers added in OnCurrentDocumentReplaced,
            // or the old document keeps calling this presenter.
            Document.CurrentDocument.PageAppended -= new System.EventHandler<BelsaVan.Model.Document.PageAppendedEventArgs>(this.OnPageAppended);
            Document.CurrentDocument.TextChanged -= this.OnTextChanged;
            Document.CurrentDocument.PositionChanged -= this.OnPositionInDocumentChanged;
            Document.CurrentDocument.BookmarkAdded -= this.OnBookmarkAdded;
            Document.CurrentDocument.BookmarkDeleted -= this.OnBookmarkDeleted;
        }
        

        public void OnCurrentDocumentReplaced(object sender, EventArgs e)
        {
            Document.CurrentDocument.PageAppended += new System.EventHandler<BelsaVan.Model.Document.PageAppendedEventArgs>(this.OnPageAppended);
            Document.CurrentDocument.TextChanged += this.OnTextChanged;
            Document.CurrentDocument.PositionChanged += this.OnPositionInDocumentChanged;
            Document.CurrentDocument.BookmarkAdded += this.OnBookmarkAdded;
            Document.CurrentDocument.BookmarkDeleted += this.OnBookmarkDeleted;

            // A newly installed document raised no TextChanged or PositionChanged to this
            // presenter, so the view is filled and the cursor placed by calling the handlers
            // directly.
            OnTextChanged(sender, e);
            OnPositionInDocumentChanged(sender, e);
        }


        public void OnPageAppended(object sender, Document.PageAppendedEventArgs e)
        {
            Page newPage = e.NewPage;
            m_view.AppendDocumentText(newPage.Text);

            for (int i = 0; i < newPage.HeadingCount; i++)
            {
                m_view.Mark( newPage.GetHeading( i ) );
            }

            // Either way, the document cursor moves to the new page first. With the setting on,
            // the view selects the whole page, so a 40-character page at 120 selects 120–159;
            // otherwise the caret sits at 120.
            if (Settings.Default.HighlightNewText)
            {
                // select the text
                Document.CurrentDocument.Cursor = newPage;
                m_view.SetCursor(newPage.Position, newPage.Length);
            }
            else
            {
                // just set the cursor without selecting anything
                Document.CurrentDocument.Cursor = newPage;
                m_view.SetCursor(newPage.Position, 0);
            }
        }


        public void OnTextChanged(object sender, EventArgs e)
        {
            // The whole text is replaced before marking; then headings and then bookmarks are
            // marked across the full document.
            m_view.DocumentText = Document.CurrentDocument.Text;

            foreach (Heading heading in Document.CurrentDocument.Headings)
            {
                this.m_view.Mark(heading);
            }

            foreach (Bookmark bookmark in Document.CurrentDocument.Bookmarks)
            {
                this.m_view.Mark(bookmark);
            }
        }

        public void OnBookmarkAdded(object sender, Document.BookmarkAddedEventArgs e)
        {
            m_view.Mark( e.NewBookmark );
        }

        public void OnBookmarkDeleted(object sender, Document.BookmarkDeletedEventArgs e)
        {
            m_view.Unmark( e.DeletedBookmark );
        }

        public void OnPositionInDocumentChanged(object sender, EventArgs e)
        {
            // Uses the document's cursor range, so with the setting off only its start is shown.
            if (Settings.Default.HighlightWhenNavigating)
            {
                // select the text
                m_view.SetCursor( Document.CurrentDocument.Cursor.Position, Document.CurrentDocument.Cursor.Length);
            }
            else
            {
                // just set the cursor without selecting anything
                m_view.SetCursor(Document.CurrentDocument.Cursor.Position, 0);
            }
        }


        public void OnPositionInViewChanged()
        {
            // Only the caret start goes back to the document; any selection length in the view is
            // dropped.
            Document.CurrentDocument.SetCursor( m_view.CursorStart );
        }		
    }
}
