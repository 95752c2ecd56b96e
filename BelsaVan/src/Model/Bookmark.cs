/*
 * Marks a spot in a page by storing the page and an offset within that page's text, adjusted
 * through StringHelper.IndexOfWordStart. Position, Length and Text are recomputed from the page on
 * every read, so they follow the page's current position and contents rather than values captured
 * at creation. A nested comparer orders bookmarks by name for sorting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelsaVan.Tools;


namespace BelsaVan.Model
{
    [Serializable]
    public class Bookmark : TextUnit
    {
        private string m_name;
        private int m_offset;
        private Page m_page;

        public Bookmark(Page page, int offset, string name)
        {
            Initialize(page, offset, name);
        }

        /// <summary>
        /// Converts a document-wide position into the page that holds it plus a page-relative
        /// offset. Position 105 on a page starting at 100 gives offset 5, before Initialize adjusts
        /// it.
        /// </summary>
        public Bookmark(Document document, int position, string name)
        {
            Page tempPage = document.GetPageFromPosition(position);
            int tempOffset = position - tempPage.Position;

            Initialize(tempPage, tempOffset, name);
        }

        private void Initialize(Page page, int offset, string name)
        {
            m_page = page;
            m_offset = StringHelper.IndexOfWordStart(m_page.Text, offset);
            m_name = name;
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public override int Position
        {
            get
            {
                return m_page.Position + m_offset;
            }
        }

        public override int Length
        {
            get
            {
                // If IndexOfWordEnd returns 7 for offset 4, the length is 7 − 4 + 1 = 4, so the
                // end index counts as inside the range.
                return StringHelper.IndexOfWordEnd(m_page.Text, m_offset) - m_offset + 1;
            }
        }

        public override string Text
        {
            get
            {
                return m_page.Text.Substring(m_offset, Length);
            }
        }

        public override Document Document
        {
            get
            {
                return m_page.Document;
            }
        }

        public Page Page
        {
            get
            {
                return m_page;
            }
        }

        public override String ToString()
        {
            return String.Format(Properties.Resources.TextBookmarkRepresentation, Name, Page.PageNumber);
        }

        public class NameComparer : IComparer<Bookmark>, IComparer
        {
            #region Methods

            public int Compare(Bookmark bookmark1, Bookmark bookmark2)
            {
                return bookmark1.Name.CompareTo(bookmark2.Name);
            }

            public int Compare(object bookmark1, object bookmark2)
            {
                return Compare((Bookmark)bookmark1, (Bookmark)bookmark2);
            }

            #endregion
        }

        public static NameComparer GetNameComparer()
        {
            return new NameComparer();
        }
    }
}
