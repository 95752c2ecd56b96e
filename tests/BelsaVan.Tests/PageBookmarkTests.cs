/*
 * Tests the page and bookmark menus of the main form and the document methods beneath them. After
 * each step the tests check heading order, page numbers, the status bar and the text view. Two
 * tests click menu items with dialog answers set up first. The third calls SwapPages, ReversePages
 * and RemovePage directly on a document built with one heading and one bookmark per page.
 */
using System.Linq;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.View;
using Xunit;

namespace BelsaVan.Tests
{
	public class PageBookmarkTests
	{
		static string Headings(Document doc)
		{
			// Joins the heading texts in document order with spaces, so page order reads as, for
			// example, "One Two Three".
			return string.Join(" ", doc.Headings.Select(h => h.Text));
		}

		/// <summary>Types the name and presses OK; returns whether OK was enabled before.</summary>
		static bool Name(NewBookmarkDialog d, string name)
		{
			// The OK button's state is read before the name is typed, so the test can show that an
			// empty name keeps OK disabled.
			bool enabled = Ui.Field<Button>(d, "m_okButton").Enabled;
			d.BookmarkName = name;
			Ui.Ok(d);
			return enabled;
		}

		// Job 21: push page up / down (nothing moves at the first / last page), delete the current
		// page after confirming, invert the page order; the status bar follows.
		[Fact]
		public void PageMenuMovesDeletesAndInvertsPages()
		{
			Ui.WithMainForm((form, presenter) =>
			{
				// A leading caret makes each first line a heading, giving one heading per page to
				// track the order.
				Document doc = Ui.Load("^One\nfirst", "^Two\nsecond", "^Three\nthird");
				ToolStripStatusLabel status = Ui.Field<ToolStripStatusLabel>(form, "m_pageStatusLabel");
				doc.PageNumber = 2;

				// From page 2, push up swaps pages 1 and 2 and follows the page to number 1. A
				// second push at page 1 changes nothing.
				Ui.Click(form, "m_pushUpPageMenuItem");
				Assert.Equal("Two One Three", Headings(doc));
				Assert.Equal(1, doc.PageNumber);
				Assert.Equal("Page 1 of 3", status.Text);
				Ui.Click(form, "m_pushUpPageMenuItem");
				Assert.Equal("Two One Three", Headings(doc));

				// From page 1 (Two), two pushes down move Two to page 3, giving One Three Two. The
				// third push at the last page does nothing, and the cursor sits at the start of
				// page 3.
				Ui.Click(form, "m_pushDownPageMenuItem");
				Ui.Click(form, "m_pushDownPageMenuItem");
				Assert.Equal("One Three Two", Headings(doc));
				Ui.Click(form, "m_pushDownPageMenuItem");
				Assert.Equal("One Three Two", Headings(doc));
				Assert.Equal(3, doc.PageNumber);
				Assert.Equal(doc.Pages[2].Position, doc.Cursor.Position);
				Assert.Equal(doc.Text, Ui.Field<RichTextBox>(form, "m_documentViewControl").Text);

				// No keeps all three pages. Yes deletes the current page 3 and leaves page 2 of 2
				// current, and both questions name page 3 of 3.
				Ui.ExpectMessage(DialogResult.No);
				Ui.Click(form, "m_deletePageMenuItem");
				Assert.Equal(3, doc.PageCount);
				Ui.ExpectMessage(DialogResult.Yes);
				Ui.Click(form, "m_deletePageMenuItem");
				Assert.Equal("One Three", Headings(doc));
				Assert.Equal("Page 2 of 2", status.Text);
				Assert.Equal(Enumerable.Repeat("Delete page: Do you want to delete page 3 of 3?", 2), Ui.Messages);

				// Inverting makes Three page 1, and the reading page goes with it, so page 1 of 2
				// is current.
				Ui.Click(form, "m_invertPageOrderPageMenuItem");
				Assert.Equal("Three One", Headings(doc));
				Assert.Equal(1, doc.PageNumber);
				Assert.Equal("Page 1 of 2", status.Text);
				Assert.Equal(doc.Text, Ui.Field<RichTextBox>(form, "m_documentViewControl").Text);
			});
		}

		// Job 22: new bookmark (name dialog; an existing name, in any case, asks to replace it),
		// delete one (list dialog, confirm), delete all (confirm).
		[Fact]
		public void BookmarkMenuAddsReplacesAndDeletesBookmarks()
		{
			Ui.WithMainForm((form, presenter) =>
			{
				Document doc = Ui.Load("alpha beta gamma\ndelta epsilon");
				// Offset 8 lies inside "beta" (offsets 6 to 9), and the bookmark takes the whole
				// word from its start, 6.
				doc.SetCursor(8);
				bool okEnabled = true;
				Ui.Expect<NewBookmarkDialog>(d => okEnabled = Name(d, "Mark"));
				Ui.Click(form, "m_newBookmarkMenuItem");
				Assert.False(okEnabled);
				Bookmark mark = doc.Bookmarks.Single();
				Assert.Equal("Mark", mark.Name);
				Assert.Equal(6, mark.Position);
				Assert.Equal("beta", mark.Text);

				// Refusing to replace asks for a name again; Cancel then keeps the old bookmark.
				doc.SetCursor(19);
				// Offset 19 lies inside "delta", which starts at 17 after the first line and its
				// newline. "MARK" matches "Mark" regardless of case, so the replace question
				// follows.
				Ui.Expect<NewBookmarkDialog>(d => Name(d, "MARK"));
				Ui.ExpectMessage(DialogResult.No);
				Ui.Expect<NewBookmarkDialog>(d => d.DialogResult = DialogResult.Cancel);
				Ui.Click(form, "m_newBookmarkMenuItem");
				Assert.Same(mark, doc.Bookmarks.Single());

				// Yes replaces the old bookmark, leaving one named MARK on "delta". Both replace
				// questions carry the newly typed name.
				Ui.Expect<NewBookmarkDialog>(d => Name(d, "MARK"));
				Ui.ExpectMessage(DialogResult.Yes);
				Ui.Click(form, "m_newBookmarkMenuItem");
				Assert.Equal("MARK delta", string.Join(" ", doc.Bookmarks.Select(b => b.Name + " " + b.Text)));
				Assert.Equal(Enumerable.Repeat("Replace bookmark: A bookmark named \"MARK\" already exists. Do you want to replace it?", 2), Ui.Messages);

				doc.SetCursor(0);
				Ui.Expect<NewBookmarkDialog>(d => Name(d, "First"));
				Ui.Click(form, "m_newBookmarkMenuItem");
				Assert.Equal(0, Ui.PendingAnswers);

				Ui.Messages.Clear();
				// No to delete all keeps both bookmarks, First at 0 and MARK at 17.
				Ui.ExpectMessage(DialogResult.No);
				Ui.Click(form, "m_deleteAllBookmarkMenuItem");
				Assert.Equal(2, doc.BookmarkCount);

				// The list is in text order with the last bookmark before the cursor selected.
				doc.SetCursor(25);
				// Offset 25 is inside "epsilon", after both bookmarks, so MARK, the last one
				// before the cursor, is preselected at index 1. The test then picks index 0, which
				// deletes First.
				string seen = null;
				Ui.Expect<DeleteBookmarkDialog>(d =>
				{
					ListBox list = Ui.Field<ListBox>(d, "m_bookmarkListBox");
					seen = string.Join("|", list.Items.Cast<object>()) + " @" + list.SelectedIndex;
					list.SelectedIndex = 0;
					Ui.Ok(d);
				});
				Ui.ExpectMessage(DialogResult.Yes);
				Ui.Click(form, "m_deleteBookmarkMenuItem");
				Assert.Equal("First (page 1)|MARK (page 1) @1", seen);
				Assert.Equal("MARK", doc.Bookmarks.Single().Name);

				// Yes deletes the last bookmark, and with none left the delete-bookmark item is
				// disabled. Each question gives the count at that moment, 2 and then 1.
				Ui.ExpectMessage(DialogResult.Yes);
				Ui.Click(form, "m_deleteAllBookmarkMenuItem");
				Assert.Equal(0, doc.BookmarkCount);
				Assert.False(Ui.Field<ToolStripMenuItem>(form, "m_deleteBookmarkMenuItem").Enabled);
				Assert.Equal(new[] {
					"Delete all bookmarks: Do you want to delete all 2 bookmarks?",
					"Delete bookmark: Do you want to delete the bookmark \"First\"?",
					"Delete all bookmarks: Do you want to delete all 1 bookmarks?" }, Ui.Messages);
			});
		}

		static Page AddPage(Document doc, string text, int heading, string bookmark)
		{
			// The heading and the bookmark share the same offset within the page, where each
			// page's text holds its one-letter name; for example, offset 2 in "x\nA\n" is "A".
			Page page = new Page(doc);
			page.Append(text);
			page.AddHeading(heading);
			doc.AddPage(page);
			doc.AddBookmark(new Bookmark(page, heading, bookmark));
			return page;
		}

		static void AssertMarksOnTheirPages(Document doc, string order)
		{
			// The order and page numbers of headings and bookmarks must match. The loops then
			// check that each stored position still points at its own text in the whole document.
			Assert.Equal(order, string.Join(" ", doc.Headings.Select(h => h.Text + "/" + h.Page.PageNumber)));
			Assert.Equal(order, string.Join(" ", doc.Bookmarks.Select(b => b.Name + "/" + b.Page.PageNumber)));
			foreach (Heading h in doc.Headings)
				Assert.Equal(h.Text, doc.Text.Substring(h.Position, h.Text.Length));
			foreach (Bookmark b in doc.Bookmarks)
				Assert.Equal(b.Name, doc.Text.Substring(b.Position, b.Length));
		}

		// Swapping, removing and reversing pages carries each page's headings and bookmarks with
		// it, and keeps the reading page (and the place in it) on the same text.
		[Fact]
		public void PageOperationsKeepHeadingsBookmarksAndReadingPlace()
		{
			Document doc = Document.Create();
			AddPage(doc, "x\nA\n", 2, "A");
			AddPage(doc, "yy\nB\n", 3, "B");
			AddPage(doc, "zzz\nC\n", 4, "C");
			// The pages are 4, 5 and 6 characters long, so page 2 starts at 4 and the cursor sits
			// at 5, one character into it.
			doc.SetCursor(doc.Pages[1].Position + 1);

			// After the swap, page B is third and starts at 4 + 6 = 10, and the cursor follows it
			// to 11.
			doc.SwapPages(2, 3);
			AssertMarksOnTheirPages(doc, "A/1 C/2 B/3");
			Assert.Equal(3, doc.PageNumber);
			Assert.Equal(doc.Pages[2].Position + 1, doc.Cursor.Position);

			// Reversing puts B first, so the cursor, still one character into B, is now at 1.
			doc.ReversePages();
			AssertMarksOnTheirPages(doc, "B/1 C/2 A/3");
			Assert.Equal(1, doc.PageNumber);
			Assert.Equal(1, doc.Cursor.Position);

			// Removing page 2 (C) leaves B/1 A/2, with page 1 still current.
			doc.RemovePage(2);
			AssertMarksOnTheirPages(doc, "B/1 A/2");
			Assert.Equal(1, doc.PageNumber);

			// With page 2 current, removing page 1 leaves A as page 1, and the reading page
			// follows it.
			doc.PageNumber = 2;
			doc.RemovePage(1);
			AssertMarksOnTheirPages(doc, "A/1");
			Assert.Equal(1, doc.PageNumber);

			// Removing the only page leaves an empty document with the cursor at 0. Reversing an
			// empty document is allowed, and the next page added becomes page 1 with the cursor
			// still at 0.
			doc.SetCursor(3);
			doc.RemovePage(1);
			Assert.True(doc.IsEmpty);
			Assert.Equal(0, doc.Cursor.Position);

			doc.ReversePages();
			AddPage(doc, "D\n", 0, "D");
			Assert.Equal(1, doc.PageNumber);
			Assert.Equal(0, doc.Cursor.Position);
		}
	}
}
