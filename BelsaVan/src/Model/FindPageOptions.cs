/*
 * Describes a page search: a certain page, the next page or the previous page. The parameterless
 * constructor picks NextPage, and passing a Page picks CertainPage; the other constructors leave
 * PageToFind null.
 */
namespace BelsaVan.Model
{
	public class FindPageOptions
	{
		public enum Mode
		{
			CertainPage,
			NextPage,
			PreviousPage
		}

		Page m_pageToFind;
		FindPageOptions.Mode m_searchMode;

		public FindPageOptions()
		{
			SearchMode = Mode.NextPage;
		}

		public FindPageOptions(Mode searchMode)
		{
			SearchMode = searchMode;
		}

		public FindPageOptions(Page pageToFind)
		{
			PageToFind = pageToFind;
			SearchMode = Mode.CertainPage;
		}

		public Page PageToFind
		{
			get { return m_pageToFind; }
			set { m_pageToFind = value; }
		}

		public FindPageOptions.Mode SearchMode
		{
			get { return m_searchMode; }
			set { m_searchMode = value; }
		}
	}
}
