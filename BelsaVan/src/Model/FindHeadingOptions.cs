namespace BelsaVan.Model
{
    /// <summary>
    /// Describes what a heading search looks for: one given heading, or the next or previous one
    /// relative to the current position.
    /// </summary>
    public class FindHeadingOptions
    {
        public enum Mode
        {
            CertainHeading,
            NextHeading,
            PreviousHeading
        }

        private Heading m_headingToFind;
        private Mode m_searchMode;


        /// <summary>
        /// With no arguments the search defaults to the next heading and HeadingToFind stays null.
        /// </summary>
        public FindHeadingOptions()
        {
            SearchMode = Mode.NextHeading;
        }

        public FindHeadingOptions(Mode searchMode)
        {
            SearchMode = searchMode;
        }

        /// <summary>
        /// Passing a heading always selects CertainHeading mode.
        /// </summary>
        public FindHeadingOptions(Heading headingToFind)
        {
            HeadingToFind = headingToFind;
            SearchMode = FindHeadingOptions.Mode.CertainHeading;
        }


        public Heading HeadingToFind
        {
            get
            {
                return m_headingToFind;
            }
            set
            {
                m_headingToFind = value;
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
