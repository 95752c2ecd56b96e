/*
 * Drives the document menu of the main form end to end. Each test answers the message boxes and
 * the file dialog ahead of the menu click that raises them, then checks the current document, the
 * files written and the window title. AnswerFileDialog fills in Mono's own file dialog.
 * WithTempDir gives the open and save tests a scratch folder and puts the last-opened path setting
 * back afterwards.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BelsaVan.Model;
using BelsaVan.Properties;
using BelsaVan.View;
using Xunit;

namespace BelsaVan.Tests
{
	public class DocumentMenuTests
	{
		/// <summary>Answers the next Open/Save file dialog (Mono's own form): types the path, presses Open/Save.</summary>
		internal static void AnswerFileDialog(string path, int fileType = -1)
		{
			Ui.Expect<Form>(f =>
			{
				// Only controls whose type is exactly ComboBox count, so subclasses inside the
				// dialog are skipped. Of those, the DropDownList box is the file-type list and the
				// editable DropDown box takes the file name.
				ComboBox[] boxes = Ui.AllControls(f).OfType<ComboBox>().Where(b => b.GetType() == typeof(ComboBox)).ToArray();
				if (fileType >= 0)
					boxes.First(b => b.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = fileType;
				boxes.First(b => b.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				((Button)f.AcceptButton).PerformClick();
			});
		}

		static void WithTempDir(System.Action<string> body)
		{
			string dir = Ui.TempDir();
			// Opening a document stores its path in this setting, as the open test asserts. So the
			// value is kept here and restored in finally, even when the body fails, and the folder
			// is then deleted with everything in it.
			string lastOpened = Settings.Default.LastOpenedDocumentFilePath;
			try { body(dir); }
			finally
			{
				Settings.Default.LastOpenedDocumentFilePath = lastOpened;
				Directory.Delete(dir, true);
			}
		}

		// Job 10: new document asks to save unsaved changes (Cancel keeps, Yes saves, No discards)
		[Fact]
		public void NewDocumentAsksToSaveUnsavedChanges()
		{
			WithTempDir(dir => Ui.WithMainForm((form, presenter) =>
			{
				// An untouched document is replaced without any question.
				Document first = Document.CurrentDocument;
				Ui.Click(form, "m_newDocumentMenuItem");
				Assert.NotSame(first, Document.CurrentDocument);
				Assert.Empty(Ui.Messages);

				Document.CurrentDocument.AddPage(Page.CreateFromString("Alpha"));
				Document changed = Document.CurrentDocument;
				// Cancel leaves the same changed document in place, and the one question shown is
				// the save-document title and text joined by ": ".
				Ui.ExpectMessage(DialogResult.Cancel);
				Ui.Click(form, "m_newDocumentMenuItem");
				Assert.Same(changed, Document.CurrentDocument);
				Assert.Equal(Resources.DialogTitleSaveDocument + ": " + Resources.DialogTextSaveDocument, Ui.Messages.Single());

				string path = Path.Combine(dir, "kept.htr");
				// Yes goes on to the save dialog. The file holds the page text read back with a
				// closing newline ("Alpha" becomes "Alpha\n"), and a fresh empty document follows.
				Ui.ExpectMessage(DialogResult.Yes);
				AnswerFileDialog(path);
				Ui.Click(form, "m_newDocumentMenuItem");
				Assert.Equal(0, Ui.PendingAnswers);
				Assert.Equal("Alpha\n", Document.Open(path).Text);
				Assert.True(Document.CurrentDocument.IsEmpty);

				Document.CurrentDocument.AddPage(Page.CreateFromString("Beta"));
				// No drops the "Beta" page unsaved, so the folder still holds kept.htr alone.
				Ui.ExpectMessage(DialogResult.No);
				Ui.Click(form, "m_newDocumentMenuItem");
				Assert.True(Document.CurrentDocument.IsEmpty);
				Assert.Equal(new[] { "kept.htr" }, Directory.GetFiles(dir).Select(Path.GetFileName));
			}));
		}

		// Job 11: open a .htr document through the menu
		[Fact]
		public void OpenDocumentLoadsHtrAndShowsItsName()
		{
			WithTempDir(dir => Ui.WithMainForm((form, presenter) =>
			{
				string path = Path.Combine(dir, "book.htr");
				// The document is built and saved directly, not through the menu. AddHeading(0)
				// marks the heading at offset 0, which the opened copy reports as "Title", the
				// first line.
				Document saved = Document.Create(path);
				Page page = new Page(saved);
				page.Append("Title\nBody\n");
				page.AddHeading(0);
				saved.AddPage(page);
				saved.Save();

				AnswerFileDialog(path);
				Ui.Click(form, "m_openDocumentMenuItem");
				Document opened = Document.CurrentDocument;
				Assert.Equal("Title\nBody\n", opened.Text);
				Assert.Equal("Title", opened.Headings.Single().Text);
				Assert.True(opened.HasFile);
				Assert.False(opened.HasUnsavedChanges);
				// The window title begins with the file name followed by " - ".
				Assert.StartsWith("book.htr - ", form.Text);
				Assert.Equal(path, Settings.Default.LastOpenedDocumentFilePath);

				// a file that holds something else is refused before any of it is built, and let go
				string other = Path.Combine(dir, "other.htr");
				// A valid BinaryFormatter file whose root is a Hashtable rather than a document
				// must give SerializationException.
				using (FileStream stream = File.Create(other))
					new BinaryFormatter().Serialize(stream, new Hashtable());
				Assert.Throws<SerializationException>(() => Document.Open(other));
				// Opening with FileShare.None fails while another handle to the file is open, so
				// this proves Open closed its stream after refusing the file.
				File.Open(other, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
			}));
		}

		// Job 12: Save As writes a .htr (BinaryFormatter) and shows its name; Save then writes without asking
		[Fact]
		public void SaveAsThenSaveWritesHtrAndShowsName()
		{
			WithTempDir(dir => Ui.WithMainForm((form, presenter) =>
			{
				string path = Path.Combine(dir, "notes.htr");
				// A leading caret marks a heading line. The saved text drops the caret and ends
				// each line in "\n", so "^Head\nText" reads back as "Head\nText\n" with the one
				// heading "Head".
				Document.CurrentDocument.AddPage(Page.CreateFromString("^Head\nText"));
				AnswerFileDialog(path);
				Ui.Click(form, "m_saveAsDocumentMenuItem");
				Assert.Equal(0, Ui.PendingAnswers);
				Assert.StartsWith("notes.htr - ", form.Text);
				Assert.False(Document.CurrentDocument.HasUnsavedChanges);
				Document read = Document.Open(path);
				Assert.Equal("Head\nText\n", read.Text);
				Assert.Equal("Head", read.Headings.Single().Text);

				Document.CurrentDocument.AddPage(Page.CreateFromString("More"));
				// Once the document has a file, Save writes to it with no dialog or message, and
				// the file now holds both pages.
				Ui.Click(form, "m_saveDocumentMenuItem");
				Assert.Empty(Ui.Messages);
				Assert.Equal(2, Document.Open(path).PageCount);
				Assert.False(Document.CurrentDocument.HasUnsavedChanges);
			}));
		}

		// Job 15: exit asks to save unsaved changes; Cancel keeps the window, No closes it
		[Fact]
		public void ExitAsksToSaveAndCancelKeepsWindow()
		{
			bool closed = false;
			Ui.WithMainForm((form, presenter) =>
			{
				// This handler records whether the window really closed.
				form.FormClosed += (s, e) => closed = true;
				Document.CurrentDocument.AddPage(Page.CreateFromString("Unsaved"));
				// Cancel at the save question keeps the window open and visible after exactly one
				// message.
				Ui.ExpectMessage(DialogResult.Cancel);
				Ui.Click(form, "m_exitDocumentMenuItem");
				Assert.Single(Ui.Messages);
				Assert.False(closed);
				Assert.True(form.Visible);

				// No closes the window without saving, and this second exit brings the message
				// count to two.
				Ui.ExpectMessage(DialogResult.No);
				Ui.Click(form, "m_exitDocumentMenuItem");
				Assert.Equal(2, Ui.Messages.Count);
				Assert.True(closed);
			});
		}
	}
}
