/*
 * Holds the settings for one text search: the string to look for, whether only whole words and
 * only exact case count as a match, and which way to search. Nothing is validated, so null or
 * empty search text is stored as given.
 */
using BelsaVan.Tools;

namespace BelsaVan.Model
{
    public class FindTextOptions
    {
        public enum Direction { Forward, Backward };

        private string m_textToFind;
        private bool m_matchWholeWordOnly;
        private bool m_matchCase;
        private Direction m_direction;

        /// <summary>
        /// Sets each field through its property; the properties only store the value.
        /// </summary>
        public FindTextOptions( string textToFind, bool matchWholeWordOnly, bool matchCase, Direction searchDirection )
        {
            this.TextToFind = textToFind;
            this.MatchWholeWordOnly = matchWholeWordOnly;
            this.MatchCase = matchCase;

            this.SearchDirection = searchDirection;
        }

        /// <summary>
        /// Default: empty search text, both matching flags off, searching forward.
        /// </summary>
        public FindTextOptions() : this( string.Empty, false, false, Direction.Forward)
        {
        }

        public string TextToFind
        {
            get
            {
                return this.m_textToFind;
            }
            set
            {
                this.m_textToFind = value;
            }
        }

        public bool MatchWholeWordOnly
        {
            get
            {
                return this.m_matchWholeWordOnly;
            }
            set
            {
                this.m_matchWholeWordOnly = value;
            }
        }

        public bool MatchCase
        {
            get
            {
                return this.m_matchCase;
            }
            set
            {
                this.m_matchCase = value;
            }
        }

        public Direction SearchDirection
        {
            get
            {
                return this.m_direction;
            }
            set
            {
                this.m_direction = value;
            }
        }
    }
}
