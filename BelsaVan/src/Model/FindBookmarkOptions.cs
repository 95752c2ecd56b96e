/*
 * Carries a bookmark search request: a mode that says whether to go to one given bookmark or to
 * the next or previous one, plus the target bookmark for the first case.
 */
namespace BelsaVan.Model
{
    public class FindBookmarkOptions
    {
        public enum Mode
        {
            CertainBookmark,
            NextBookmark,
            PreviousBookmark
        }

        private Bookmark m_bookmarkToFind;
        private Mode m_searchMode;


        /// <summary>
        /// Defaults to NextBookmark, and BookmarkToFind stays null.
        /// </summary>
        public FindBookmarkOptions()
        {
            SearchMode = Mode.NextBookmark;
        }

        public FindBookmarkOptions(Mode searchMode)
        {
            SearchMode = searchMode;
        }

        /// <summary>
        /// Only this constructor pairs a target with CertainBookmark; the setters can later change
        /// either value on its own.
        /// </summary>
        public FindBookmarkOptions(Bookmark bookmarkToFind)
        {
            BookmarkToFind = bookmarkToFind;
            SearchMode = FindBookmarkOptions.Mode.CertainBookmark;
        }


        public Bookmark BookmarkToFind
        {
            get
            {
                return m_bookmarkToFind;
            }
            set
            {
                m_bookmarkToFind = value;
            }
        }

        public Mode SearchMode
        {
            get
            {
                return m_searchMode;
            }
            set
            {
                m_searchMode = value;
            }
        }
    }
}
