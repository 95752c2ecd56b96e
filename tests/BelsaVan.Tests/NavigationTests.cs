using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Properties;
using BelsaVan.Tools;
using BelsaVan.View;
using Xunit;

namespace BelsaVan.Tests
{
	public class NavigationTests
	{
		/// <summary>Clicks each menu item in turn and returns the cursor position after each.</summary>
		static string Clicks(MainForm form, params string[] items)
		{
			return string.Join(" ", items.Select(item =>
			{
				Ui.Field<ToolStripMenuItem>(form, item).PerformClick();
				return Document.CurrentDocument.Cursor.Position;
			}));
		}

		/// <summary>Types a letter into a list dialog (or picks an entry) and presses OK; returns the list and selection it saw.</summary>
		static string Choose(Form dialog, string list, char typed, int pick = -1)
		{
			ListBox box = Ui.Field<ListBox>(dialog, list);
			string seen = string.Join("|", box.Items.Cast<object>()) + " @" + box.SelectedIndex;
			if (pick >= 0)
				box.SelectedIndex = pick;
			else
				typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyPressEventArgs(typed) });
			Ui.Ok(dialog);
			return seen;
		}

		/// <summary>Fills in the find dialog and presses OK; returns the options it showed.</summary>
		static string Search(FindTextDialog d, string text, bool options)
		{
			TextBox box = Ui.Field<TextBox>(d, "m_findtextBox");
			CheckBox word = Ui.Field<CheckBox>(d, "m_matchWholeWordOnlyCheckBox"), match = Ui.Field<CheckBox>(d, "m_matchCaseCheckBox");
			string seen = box.Text + " " + word.Checked + " " + match.Checked + " " + Ui.Field<Button>(d, "m_okButton").Enabled;
			box.Text = text;
			word.Checked = match.Checked = options;
			Ui.Ok(d);
			return seen;
		}

		// Job 23: find text (dialog: match case, whole word), previous / next match wrapping at
		// the ends, "not found" message.
		[Fact]
		public void FindTextFindsMatchesBothWaysAndWraps()
		{
			Ui.WithMainForm((form, presenter) =>
			{
				Ui.Load("The cat sat. Cat concat cat");
				// Previous with no search text asks for one first; OK waits for a text.
				string seen = null;
				Ui.Expect<FindTextDialog>(d => seen = Search(d, "cat", true));
				Assert.Equal("24 4 24 4 24", Clicks(form, "m_previousFindNavigationMenuItem", "m_nextFindNavigationMenuItem",
					"m_nextFindNavigationMenuItem", "m_previousFindNavigationMenuItem", "m_previousFindNavigationMenuItem"));
				Assert.Equal(" False False False", seen);

				Ui.Expect<FindTextDialog>(d => seen = Search(d, "cat", false));
				Assert.Equal("4 13 20", Clicks(form, "m_findTextFindNavigationMenuItem", "m_nextFindNavigationMenuItem", "m_nextFindNavigationMenuItem"));
				Assert.Equal("cat True True True", seen);

				Ui.Expect<FindTextDialog>(d => Search(d, "dog", false));
				Ui.ExpectMessage(DialogResult.OK);
				Ui.Expect<FindTextDialog>(d => d.DialogResult = DialogResult.Cancel);
				Assert.Equal("20 20", Clicks(form, "m_findTextFindNavigationMenuItem", "m_findTextFindNavigationMenuItem"));
				Assert.Equal(new[] { "Text not found: The text was not found." }, Ui.Messages);
				Assert.Equal(0, Ui.PendingAnswers);
			});
		}

		// Job 24: bookmarks: "no bookmarks" message, go to (list dialog), next / previous wrapping.
		[Fact]
		public void BookmarkNavigationGoesToBookmarksAndWraps()
		{
			Ui.WithMainForm((form, presenter) =>
			{
				Document doc = Ui.Load("alpha beta\ngamma", "delta epsilon\nzeta");
				for (int i = 0; i < 3; i++)
					Ui.ExpectMessage(DialogResult.OK);
				Assert.Equal("17 17 17", Clicks(form, "m_goToBookmarkNavigationMenuItem", "m_previousBookmarkNavigationMenuItem", "m_nextBookmarkNavigationMenuItem"));
				Assert.Equal(Enumerable.Repeat("No bookmarks: The document has no bookmarks.", 3), Ui.Messages);

				// Made out of position order: the later word of page 1 first.
				doc.AddBookmark(new Bookmark(doc.Pages[0], 11, "three"));
				doc.AddBookmark(new Bookmark(doc.Pages[0], 6, "one"));
				doc.AddBookmark(new Bookmark(doc.Pages[1], 14, "two"));
				doc.SetCursor(35);
				string seen = null;
				Ui.Expect<FindBookmarkDialog>(d => seen = Choose(d, "m_bookmarkListBox", 'o'));
				Assert.Equal("6 11 31 6 31 11", Clicks(form, "m_goToBookmarkNavigationMenuItem", "m_nextBookmarkNavigationMenuItem",
					"m_nextBookmarkNavigationMenuItem", "m_nextBookmarkNavigationMenuItem", "m_previousBookmarkNavigationMenuItem", "m_previousBookmarkNavigationMenuItem"));
				Assert.Equal("one (page 1)|three (page 1)|two (page 2) @2", seen);
				Assert.Equal(0, Ui.PendingAnswers);
			});
		}

		// Job 25: headings: "no headings" message, go to (list dialog), next / previous wrapping.
		[Fact]
		public void HeadingNavigationGoesToHeadingsAndWraps()
		{
			Ui.WithMainForm((form, presenter) =>
			{
				Ui.Load("no headings here");
				for (int i = 0; i < 3; i++)
					Ui.ExpectMessage(DialogResult.OK);
				Clicks(form, "m_goToHeadingNavigationMenuItem", "m_previousHeadingNavigationMenuItem", "m_nextHeadingNavigationMenuItem");
				Assert.Equal(Enumerable.Repeat("No headings: The document has no headings.", 3), Ui.Messages);

				Document doc = Ui.Load("^Intro\nalpha", "body\n^Chapter\nbeta", "^Index\nz");
				string seen = null;
				Ui.Expect<FindHeadingDialog>(d => seen = Choose(d, "m_headingListBox", 'c'));
				Assert.Equal("17 30 0 30 17", Clicks(form, "m_goToHeadingNavigationMenuItem", "m_nextHeadingNavigationMenuItem",
					"m_nextHeadingNavigationMenuItem", "m_previousHeadingNavigationMenuItem", "m_previousHeadingNavigationMenuItem"));
				Assert.Equal("Intro (page 1)|Chapter (page 2)|Index (page 3) @2", seen);
				Assert.Equal(2, doc.PageNumber);
				Assert.Equal(0, Ui.PendingAnswers);
			});
		}

		// Job 26: pages: go to (list dialog), next / previous wrapping.
		[Fact]
		public void PageNavigationGoesToPagesAndWraps()
		{
			Ui.WithMainForm((form, presenter) =>
			{
				Document doc = Ui.Load("one a", "two b", "three c");
				string seen = null;
				Ui.Expect<FindPageDialog>(d => seen = Choose(d, "m_pageListBox", ' ', 1));
				Assert.Equal("6 12 0 12 6", Clicks(form, "m_goToPageNavigationMenuItem", "m_nextPageNavigationMenuItem",
					"m_nextPageNavigationMenuItem", "m_previousPageNavigationMenuItem", "m_previousPageNavigationMenuItem"));
				Assert.Equal("Page 1: one a |Page 2: two b |Page 3: three c  @2", seen);
				Assert.Equal(2, doc.PageNumber);
				Assert.Equal("Page 2 of 3", Ui.Field<ToolStripStatusLabel>(form, "m_pageStatusLabel").Text);
				Assert.Equal(0, Ui.PendingAnswers);
			});
		}

		// Job 32: the document view shows the text with headings and bookmarks marked, follows
		// navigation (selecting when highlighting is on), reports the user's caret moves to the
		// document; the status bar shows the page and the application state.
		[Fact]
		public void DocumentViewShowsMarksFollowsAndReportsTheCursor()
		{
			bool highlight = Settings.Default.HighlightWhenNavigating;
			Ui.WithMainForm((form, presenter) =>
			{
				try
				{
					Settings.Default.HighlightWhenNavigating = false;
					// A document made whole before it becomes current, as one opened from a file.
					Document doc = Document.Create();
					AddPage(doc, "Title\nsome words here\n", 0);
					AddPage(doc, "Second\nmore text\n", 0);
					doc.AddBookmark(new Bookmark(doc.Pages[0], 13, "bm"));
					Document.CurrentDocument.Close();
					Document.CurrentDocument = doc;
					DocumentViewControl view = Ui.Field<DocumentViewControl>(form, "m_documentViewControl");
					ToolStripStatusLabel page = Ui.Field<ToolStripStatusLabel>(form, "m_pageStatusLabel");
					Assert.Equal(doc.Text, view.Text);
					Assert.Equal("Ready", Ui.Field<ToolStripStatusLabel>(form, "m_applicationStatusLabel").Text);

					view.Select(0, 1);
					Assert.True(view.SelectionFont.Bold);
					view.Select(22, 1);
					Assert.True(view.SelectionFont.Bold);
					view.Select(7, 1);
					Assert.False(view.SelectionFont.Bold);
					view.Select(11, 1);
					Assert.Equal(Color.Blue.ToArgb(), view.SelectionColor.ToArgb());

					// A caret move in the view moves the document's cursor.
					view.Select(3, 0);
					Assert.Equal(3, doc.Cursor.Position);
					Assert.Equal("Page 1 of 2", page.Text);
					Assert.Equal("22 22 0", Clicks(form, "m_nextHeadingNavigationMenuItem") + " " + view.SelectionStart + " " + view.SelectionLength);
					Assert.Equal("Page 2 of 2", page.Text);

					Settings.Default.HighlightWhenNavigating = true;
					Assert.Equal("11 11 5", Clicks(form, "m_previousBookmarkNavigationMenuItem") + " " + view.SelectionStart + " " + view.SelectionLength);
					Assert.Equal("Page 1 of 2", page.Text);

					doc.DeleteBookmark(doc.Bookmarks[0]);
					view.Select(11, 1);
					Assert.NotEqual(Color.Blue.ToArgb(), view.SelectionColor.ToArgb());

					// An appended page is added to the view with its heading marked.
					AddPage(doc, "Third\nend\n", 0);
					Assert.Equal(doc.Text, view.Text);
					Assert.Equal(doc.Pages[2].Position, view.SelectionStart);
					view.Select(doc.Pages[2].Position, 1);
					Assert.True(view.SelectionFont.Bold);
					Assert.Equal("Page 3 of 3", page.Text);
				}
				finally
				{
					Settings.Default.HighlightWhenNavigating = highlight;
				}
			});
		}

		// StringHelper.SearchText: case, whole word (also next to punctuation), backward, and a
		// match must lie wholly within the bounds; a line starts after the line break before it.
		[Fact]
		public void SearchTextHonoursCaseWholeWordDirectionAndBounds()
		{
			string text = "Cat cat concat cat.";
			Assert.Equal(0, StringHelper.SearchText(text, "cat", 0, 18, true, false, false));
			Assert.Equal(4, StringHelper.SearchText(text, "cat", 0, 18, true, true, false));
			Assert.Equal(15, StringHelper.SearchText(text, "cat", 5, 18, true, false, true));
			Assert.Equal(11, StringHelper.SearchText(text, "cat", 5, 16, true, false, false));
			Assert.Equal(-1, StringHelper.SearchText(text, "cat", 5, 16, true, false, true));
			Assert.Equal(15, StringHelper.SearchText(text, "cat", 0, 18, false, false, false));
			Assert.Equal(4, StringHelper.SearchText(text, "cat", 0, 14, false, false, true));
			Assert.Equal(11, StringHelper.SearchText(text, "cat", 0, 14, false, false, false));
			Assert.Equal(-1, StringHelper.SearchText(text, "cat", 0, 3, false, true, false));
			Assert.Equal(-1, StringHelper.SearchText("concat", "cat", 0, 5, false, false, true));
			Assert.Equal(3, StringHelper.IndexOfLineStart("ab\ncd", 4));
			Assert.Equal(0, StringHelper.IndexOfLineStart("ab\ncd", 1));
		}

		static Page AddPage(Document doc, string text, params int[] headings)
		{
			Page page = new Page(doc);
			page.Append(text);
			foreach (int heading in headings)
				page.AddHeading(heading);
			doc.AddPage(page);
			return page;
		}

		// Document.FindPosition: next / previous skip the unit at the cursor and wrap, a lone unit
		// finds itself, and a search without result gives an invalid unit.
		[Fact]
		public void FindPositionWrapsAndReportsNoResult()
		{
			Document doc = Document.Create();
			AddPage(doc, "a cat\n", 2);
			AddPage(doc, "b cat\n", 2);
			doc.AddBookmark(new Bookmark(doc.Pages[1], 2, "m"));
			doc.SetCursor(8);

			Assert.Equal(2, doc.FindPosition(new FindHeadingOptions(FindHeadingOptions.Mode.NextHeading)).Position);
			Assert.Equal(2, doc.FindPosition(new FindHeadingOptions(FindHeadingOptions.Mode.PreviousHeading)).Position);
			Assert.Equal(8, doc.FindPosition(new FindBookmarkOptions(FindBookmarkOptions.Mode.NextBookmark)).Position);
			Assert.Equal(8, doc.FindPosition(new FindBookmarkOptions(FindBookmarkOptions.Mode.PreviousBookmark)).Position);
			Assert.False(doc.FindPosition(new FindBookmarkOptions((Bookmark)null)).IsValid);
			Assert.Equal(0, doc.FindPosition(new FindPageOptions(FindPageOptions.Mode.NextPage)).Position);
			Assert.Equal(0, doc.FindPosition(new FindPageOptions(FindPageOptions.Mode.PreviousPage)).Position);

			FindTextOptions text = new FindTextOptions("cat", false, false, FindTextOptions.Direction.Forward);
			Assert.Equal(2, doc.FindPosition(text).Position);
			doc.SetCursor(2);
			text.SearchDirection = FindTextOptions.Direction.Backward;
			Assert.Equal(8, doc.FindPosition(text).Position);
			text.TextToFind = "dog";
			Assert.False(doc.FindPosition(text).IsValid);

			doc.DeleteAllBookmarks();
			Assert.False(doc.FindPosition(new FindBookmarkOptions(FindBookmarkOptions.Mode.NextBookmark)).IsValid);
		}

		// The cursor, the page number and GetPageFromPosition agree at page boundaries.
		[Fact]
		public void CursorAndPageNumberAgreeAtPageBoundaries()
		{
			Document doc = Document.Create();
			Page first = AddPage(doc, "abc\n");
			Page second = AddPage(doc, "de\n");
			Page third = AddPage(doc, "f\n");
			Assert.Same(first, doc.GetPageFromPosition(3));
			Assert.Same(second, doc.GetPageFromPosition(4));
			Assert.Same(second, doc.GetPageFromPosition(6));
			Assert.Same(third, doc.GetPageFromPosition(7));
			Assert.Same(third, doc.GetPageFromPosition(doc.Text.Length));

			doc.SetCursor(4, 2);
			Assert.Equal(2, doc.PageNumber);
			Assert.Equal("4 2", doc.Cursor.Position + " " + doc.Cursor.Length);
			doc.SetCursor(3);
			Assert.Equal(1, doc.PageNumber);
			doc.SetCursor(9);
			Assert.Equal(3, doc.PageNumber);
			Assert.Equal(9, doc.Cursor.Position);
			doc.PageNumber = 2;
			Assert.Equal("4 0", doc.Cursor.Position + " " + doc.Cursor.Length);
		}

		// A search from the document's start finds a match at the very start: the first word of a
		// freshly opened document must not be "not found".
		[Fact]
		public void FindTextFindsTheMatchAtTheCursor()
		{
			Document doc = Document.Create();
			AddPage(doc, "cat and dog\n");
			Assert.Equal(0, doc.FindPosition(new FindTextOptions("cat", false, false, FindTextOptions.Direction.Forward)).Position);
		}
	}
}
