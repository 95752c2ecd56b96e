/*
 * Holds one page of a document: text built by appending, plus lists of bookmarks and headings. The
 * page stores no position or number of its own and asks its owning Document each time. Adding or
 * removing a bookmark or heading notifies that document. CreateFromString builds a page from plain
 * text, treating lines that start with "^" as headings.
 */
using System;
using System.Collections.Generic;
using BelsaVan.Properties;

namespace BelsaVan.Model
{
	[Serializable]
	public class Page : TextUnit
	{
		private string m_text;
		private Document m_document;

		private List<Bookmark> m_bookmarkList;
		private List<Heading> m_headingList;

		public Page(
			Document document
		)
		{
			m_bookmarkList = new List<Bookmark>();
			m_headingList = new List<Heading>();
			m_text = string.Empty;
			m_document = document;
		}

		/// <summary>
		/// True until some Append adds non-empty text.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return (string.IsNullOrEmpty(m_text));
			}
		}

		/// <summary>
		/// Looked up from the document on every read, so it follows any reordering of pages.
		/// </summary>
		public override int Position
		{
			get
			{
				return m_document.GetPagePosition(this);
			}
		}

		public override int Length
		{
			get
			{
				return m_text.Length;
			}
		}

		public override string Text
		{
			get
			{
				return m_text;
			}
		}

		public void Append(
			string text
		)
		{
			m_text += text;
		}

		#region Document Properties
		public override Document Document
		{
			get
			{
				return m_document;
			}
		}

		public int PageNumber
		{
			get
			{
				return m_document.GetPageNumber(this);
			}
		}
		#endregion

		/// <summary>
		/// Takes at most five whitespace-separated words, each followed by a space. For example, "a
		/// b\nc" gives "a b c ", and empty text gives "".
		/// </summary>
		public string Preview
		{
			get
			{
				string[] words = m_text.Split(
					new char[] { '\t', ' ', '\n', '\r' },
					StringSplitOptions.RemoveEmptyEntries
				);

				string result = string.Empty;

				int wordsCount = (words.Length > 5) ? 5 : words.Length;

				for (int i = 0; i < wordsCount; i++)
				{
					result += words[i] + " ";
				}

				return result;
			}
		}

		public override string ToString()
		{
			return string.Format(
				Resources.TextPageRepresentation,
				this.PageNumber,
				this.Preview
			);
		}

		#region Bookmarks
		public int BookmarkCount
		{
			get
			{
				return m_bookmarkList.Count;
			}
		}

		public Bookmark GetBookmark(
			int number
		)
		{
			// Follows List indexing, so a number outside 0 to BookmarkCount - 1 throws
			// ArgumentOutOfRangeException.
			return m_bookmarkList[number];
		}

		public void AddBookmark(
			Bookmark bookmark
		)
		{
			m_bookmarkList.Add(bookmark);
			m_document.OnBookmarkCountChanged();
		}

		public void RemoveBookmark(
			Bookmark bookmark
		)
		{
			// The document is notified even when the bookmark was not on this page and nothing was
			// removed.
			m_bookmarkList.Remove(bookmark);
			m_document.OnBookmarkCountChanged();
		}
		#endregion

		#region Headings
		public int HeadingCount
		{
			get
			{
				return m_headingList.Count;
			}
		}

		public Heading GetHeading(
			int number
		)
		{
			return m_headingList[number];
		}

		public void AddHeading(
			int offset
		)
		{
			// The offset is a character offset into this page's text.
			m_headingList.Add(new Heading(this, offset));
			m_document.OnHeadingCountChanged();
		}

		public void RemoveHeading(
			Heading heading
		)
		{
			m_headingList.Remove(heading);
			m_document.OnHeadingCountChanged();

		}
		#endregion

		#region Comparing

		public static PageNumberComparer GetPageNumberComparer(
		)
		{
			return new PageNumberComparer();
		}

		public static Page CreateFromString(
			string text
		)
		{
			// The page is tied to the current document but is not added to its page list here.
			Page page = new Page(Model.Document.CurrentDocument);
			{
				int position = 0;
				// Splitting on '\n' keeps any '\r', and every piece gets "\n" back, including the
				// last. For example, "^Title\nbody" gives the text "Title\nbody\n" with one
				// heading at offset 0.
				string[] lines = text.Split('\n');
				foreach (string line in lines)
				{
					if (line.StartsWith("^"))
					{
						page.Append(line.Substring(1) + "\n");
						page.AddHeading(position);
						// The marker is dropped but the newline is kept, so the stripped line
						// advances by line.Length: "^Ab" adds "Ab\n", which is 3 characters.
						position += line.Length;
					}
					else
					{
						page.Append(line + "\n");
						// Adds one for the newline that was appended after the line.
						position += line.Length + 1;
					}
				}
			}
			return page;
		}

		/// <summary>
		/// Orders pages by the numbers their documents give them, so both pages need a document.
		/// </summary>
		public class PageNumberComparer : IComparer<Page>, System.Collections.IComparer
		{
			public int Compare(
				Page page1,
				Page page2
			)
			{
				return page1.PageNumber.CompareTo(page2.PageNumber);
			}

			#region IComparer implementation
			public int Compare(
				object page1,
				object page2
			)
			{
				return this.Compare((Page)page1, (Page)page2);
			}
			#endregion
		}

		#endregion
	}
}
