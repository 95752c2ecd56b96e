/*
 * Tests importing files into documents and exporting documents from the main form. Most tests call
 * ImportPresenter and ExportPresenter directly with a path, the way the main presenter does after
 * its file dialog; the menu tests go through the dialogs instead. Inputs are made on the fly:
 * images and a multi-page TIFF with the ImageMagick convert tool, PDFs written by hand and joined
 * with pdfunite, and text and RTF files written directly. Recognised text is matched ignoring
 * case, and every test works in a scratch folder deleted in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BelsaVan.Model;
using BelsaVan.Presenter;
using BelsaVan.Properties;
using BelsaVan.View;
using Xunit;

namespace BelsaVan.Tests
{
	public class ImportExportTests
	{
		static void InTempDir(Action<string, MainForm> body)
		{
			string dir = Ui.TempDir();
			try { Ui.WithMainForm((form, presenter) => body(dir, form)); }
			finally { Directory.Delete(dir, true); }
		}

		/// <summary>Imports as MainPresenter does after its file dialog.</summary>
		static bool Import(MainForm form, string path)
		{
			// Importer.GetImporter chooses the importer from the path. ImportDocument returns
			// false when the import fails or is cancelled, and the tests below check that the
			// current document then stays in place.
			return new ImportPresenter(form.ImportView).ImportDocument(path, Importer.GetImporter(path));
		}

		/// <summary>Exports the current document as MainPresenter does after its file dialog.</summary>
		static string Export(MainForm form, string dir, string name, int exporter)
		{
			string path = Path.Combine(dir, name);
			// Exporters are chosen by index: the tests below use 1 for HTML and 2 for RTF.
			Assert.True(new ExportPresenter(form.ExportView).ExportDocument(path, Exporter.Exporters[exporter]));
			return path;
		}

		static string TwoPageTif(string dir)
		{
			string a = Ui.TextImage(dir, "a.png", "Morning harbour");
			string b = Ui.TextImage(dir, "b.png", "Evening garden");
			string tif = Path.Combine(dir, "doc.tif");
			// Given several input images and a .tif output, convert writes one TIFF page per
			// input, so doc.tif has two pages in input order.
			Ui.Run("convert", a + " " + b + " " + tif);
			return tif;
		}

		/// <summary>A one-page PDF with the text in Helvetica.</summary>
		static string TextPdf(string dir, string text)
		{
			string content = "BT /F1 40 Tf 40 120 Td (" + text + ") Tj ET";
			string[] objects =
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
				"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 250] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
				"<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
				"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
			};
			// Each object's offset is taken from the builder's length before the object is
			// written. All text is ASCII, so characters equal bytes: the first object starts after
			// "%PDF-1.4\n", at offset 9, written as 0000000009.
			StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
			List<int> offsets = new List<int>();
			for (int i = 0; i < objects.Length; i++)
			{
				offsets.Add(pdf.Length);
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = pdf.Length;
			// The cross-reference table starts with the free entry 0 (generation 65535), then one
			// 20-byte line per object: a 10-digit offset, a 5-digit generation and n. With five
			// objects, the table and the trailer's /Size both count 6.
			pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
			foreach (int offset in offsets)
				pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
			pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			// The file is named after the first word, so "Portable quiet river" gives
			// Portable.pdf; texts passed in the same folder must differ in that word.
			string path = Path.Combine(dir, text.Split(' ')[0] + ".pdf");
			File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
			return path;
		}

		static void Contains(string expected, string text)
		{
			// Matching ignores case, so a page still passes when recognition returns the right
			// letters in another case.
			Assert.Contains(expected, text, StringComparison.OrdinalIgnoreCase);
		}

		// Job 13: import through the menu, a two-page TIF recognised page by page, with the progress dialog
		[Fact]
		public void ImportMenuRecognisesEachTifPageWithProgressDialog()
		{
			InTempDir((dir, form) =>
			{
				string tif = TwoPageTif(dir);
				ImportDialog dialog = null;
				// Both the file dialog and the progress dialog are answered before the menu click.
				// The second answer only keeps hold of the dialog, so its label and bar can be
				// read once the import is done.
				DocumentMenuTests.AnswerFileDialog(tif);
				Ui.Expect<ImportDialog>(d => dialog = d);
				Ui.Field<ToolStripMenuItem>(form, "m_importDocumentMenuItem").PerformClick();
				Assert.Equal(0, Ui.PendingAnswers);
				Assert.Equal(2, Document.CurrentDocument.PageCount);
				Contains("Morning harbour", Document.CurrentDocument.Pages[0].Text);
				Contains("Evening garden", Document.CurrentDocument.Pages[1].Text);
				// The label names the file without its folder, and the bar ends at 100 after both
				// pages.
				Assert.Equal(string.Format(Resources.DialogTextImportProgress, "doc.tif"), Ui.Field<Label>(dialog, "m_label").Text);
				Assert.Equal(100, Ui.Field<ProgressBar>(dialog, "m_progressBar").Value);
			});
		}

		// Job 13: Cancel in the progress dialog stops the import and keeps the current document
		[Fact]
		public void CancelledImportKeepsCurrentDocument()
		{
			InTempDir((dir, form) =>
			{
				string tif = TwoPageTif(dir);
				Document current = Document.CurrentDocument;
				// Cancel in the progress dialog makes ImportDocument return false with no error
				// message, and the old document stays current.
				Ui.Expect<ImportDialog>(d => Ui.Field<Button>(d, "m_cancelButton").PerformClick());
				Assert.False(Import(form, tif));
				Assert.Same(current, Document.CurrentDocument);
				Assert.Empty(Ui.Messages);
			});
		}

		// Job 13: a text file becomes one page, each line ending in "\n"
		[Fact]
		public void ImportTextMakesOnePage()
		{
			InTempDir((dir, form) =>
			{
				string path = Path.Combine(dir, "notes.TXT");
				// The uppercase .TXT extension is still taken as text. The CRLF break becomes
				// "\n", the last line gains one, and UTF-8 letters such as ü and ß survive.
				File.WriteAllText(path, "Grüße\r\nsecond line", Encoding.UTF8);
				Assert.True(Import(form, path));
				Assert.Equal(1, Document.CurrentDocument.PageCount);
				Assert.Equal("Grüße\nsecond line\n", Document.CurrentDocument.Text);
			});
		}

		// Job 13: RTF headings are the bold lines and the lines 3 pt larger than the next; a normal line is none
		[Fact]
		public void ImportRtfFindsHeadingsFromBoldAndLargerLines()
		{
			InTempDir((dir, form) =>
			{
				string path = Path.Combine(dir, "book.rtf");
				// RTF font sizes are in half-points, so \fs24 is 12 pt and \fs40 is 20 pt. "Big
				// title" is 8 pt larger than the line after it and is a heading. "Plain line" is
				// the same size as the next line and is not bold, so it stays text.
				File.WriteAllText(path, @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs24 {\b Bold title}\par Body one\par\fs40 Big title\par\fs24 Plain line\par Body two\par}");
				Assert.True(Import(form, path));
				Document doc = Document.CurrentDocument;
				Assert.StartsWith("Bold title\nBody one\nBig title\nPlain line\nBody two", doc.Text);
				Assert.Equal(new[] { "Bold title", "Big title" }, doc.Headings.Select(h => h.Text));
			});
		}

		// Job 13: each page of a two-page PDF is rasterised and recognised
		[Fact]
		public void ImportPdfRecognisesItsText()
		{
			InTempDir((dir, form) =>
			{
				string both = Path.Combine(dir, "both.pdf");
				// pdfunite joins the two one-page PDFs into a two-page both.pdf. Each path is
				// quoted so the command line keeps it whole.
				Ui.Run("pdfunite", "\"" + TextPdf(dir, "Portable quiet river") + "\" \"" + TextPdf(dir, "Second calm lake") + "\" \"" + both + "\"");
				Assert.True(Import(form, both));
				Assert.Equal(2, Document.CurrentDocument.PageCount);
				Contains("Portable quiet river", Document.CurrentDocument.Pages[0].Text);
				Contains("Second calm lake", Document.CurrentDocument.Pages[1].Text);
			});
		}

		// Job 13: a failed import shows its error and keeps the current document; so does a file
		// type that no importer knows
		[Fact]
		public void FailedImportShowsError()
		{
			InTempDir((dir, form) =>
			{
				string path = Path.Combine(dir, "broken.pdf");
				// The file has a PDF header but no content, so the import fails. The message must
				// carry more than the title and ": ", namely the error itself.
				File.WriteAllText(path, "%PDF-1.4\nnot a document\n");
				Document current = Document.CurrentDocument;
				Ui.ExpectMessage(DialogResult.OK);
				Assert.False(Import(form, path));
				Assert.Same(current, Document.CurrentDocument);
				Assert.StartsWith(Resources.DialogTitleImport + ": ", Ui.Messages.Single());
				Assert.True(Ui.Messages[0].Length > Resources.DialogTitleImport.Length + 2);

				// An extension no importer knows gives the format-not-supported message instead,
				// again keeping the current document.
				path = Path.Combine(dir, "notes.xyz");
				File.WriteAllText(path, "Some notes\n");
				Ui.ExpectMessage(DialogResult.OK);
				Assert.False(Import(form, path));
				Assert.Same(current, Document.CurrentDocument);
				Assert.Equal(Resources.DialogTitleImport + ": " + Resources.DialogTextImportFormatNotSupported, Ui.Messages[1]);
			});
		}

		// Job 13: every other offered image format (PCX, BMP, JPG, PNG, GIF) is imported and recognised
		[Fact]
		public void ImportEachImageFormat()
		{
			InTempDir((dir, form) =>
			{
				string png = Path.Combine(dir, "word.png");
				// One 700x160 white image with the word drawn in 56-point DejaVu Sans is converted
				// to each format. The extension is passed as the assertion message, so a failure
				// names its format.
				Ui.Run("convert", "-size 700x160 xc:white -font DejaVu-Sans -pointsize 56 -fill black -annotate +40+100 Lantern " + png);
				foreach (string ext in new[] { "pcx", "bmp", "jpg", "gif", "png" })
				{
					string path = Path.Combine(dir, "page." + ext);
					Ui.Run("convert", png + " " + path);
					Assert.True(Import(form, path), ext);
					Contains("Lantern", Document.CurrentDocument.Text);
				}
			});
		}

		// Job 14: export TXT through the menu, each page followed by one form feed
		[Fact]
		public void ExportMenuWritesTextWithFormFeedPerPage()
		{
			InTempDir((dir, form) =>
			{
				Document.CurrentDocument.AddPage(Page.CreateFromString("First\npage"));
				Document.CurrentDocument.AddPage(Page.CreateFromString("Second"));
				string path = Path.Combine(dir, "out.txt");
				// File type 0 is picked in the save dialog. Every page, the last one too, ends in
				// one form feed, and lines end in Environment.NewLine rather than "\n".
				DocumentMenuTests.AnswerFileDialog(path, 0);
				Ui.Field<ToolStripMenuItem>(form, "m_exportDocumentMenuItem").PerformClick();
				string nl = Environment.NewLine;
				Assert.Equal("First" + nl + "page" + nl + "\f" + "Second" + nl + "\f", File.ReadAllText(path));
			});
		}

		// Job 14: HTML export writes headings as h1 and other lines as text
		[Fact]
		public void ExportHtmlWritesHeadingsAsH1()
		{
			InTempDir((dir, form) =>
			{
				Document.CurrentDocument.AddPage(Page.CreateFromString("^Chapter\nBody text"));
				XmlDocument html = new XmlDocument();
				// XmlDocument loads the export only if it is well-formed XML. The caret line
				// becomes the single h1, and the plain line stays in the body text.
				html.Load(Export(form, dir, "out.html", 1));
				XmlNode body = html.SelectSingleNode("/html/body");
				Assert.Equal("Chapter", body.SelectSingleNode("h1").InnerText);
				Assert.Single(body.SelectNodes("h1").Cast<XmlNode>());
				Assert.Contains("Body text", body.InnerText);
			});

			// XhtmlWriter is also checked on its own, outside the main form: AddLink writes an
			// anchor whose href is the given target. The temporary folder is removed by hand,
			// since InTempDir does not cover it.
			XhtmlWriter writer = new XhtmlWriter("Links");
			writer.AddLink("Picture", "page1.png");
			string links = Path.Combine(Ui.TempDir(), "links.html");
			writer.Save(links);
			XmlDocument linked = new XmlDocument();
			linked.Load(links);
			Assert.Equal("page1.png", linked.SelectSingleNode("/html/body/a/@href").Value);
			Directory.Delete(Path.GetDirectoryName(links), true);
		}

		// Job 14: RTF export makes the headings bold and leaves other text plain; imported again,
		// the RTF has the same headings
		[Fact]
		public void ExportRtfMakesHeadingsBold()
		{
			InTempDir((dir, form) =>
			{
				Document.CurrentDocument.AddPage(Page.CreateFromString("Intro\n^Chapter\nBody\n^Second part\nEnd"));
				// The caret lines come out bold in the RTF. RichTextBox reports its text with "\n"
				// between lines, and the first character of each word is checked for bold.
				string path = Export(form, dir, "out.rtf", 2);
				using (RichTextBox box = new RichTextBox())
				{
					box.LoadFile(path, RichTextBoxStreamType.RichText);
					Assert.StartsWith("Intro\nChapter\nBody\nSecond part\nEnd", box.Text);
					Assert.True(RtfBold(box, box.Text.IndexOf("Chapter")));
					Assert.True(RtfBold(box, box.Text.IndexOf("Second")));
					Assert.False(RtfBold(box, box.Text.IndexOf("Intro")));
					Assert.False(RtfBold(box, box.Text.IndexOf("Body")));
					Assert.False(RtfBold(box, box.Text.IndexOf("End")));
				}
				// Importing the export again finds the same two headings, because bold lines are
				// taken as headings.
				Assert.True(Import(form, path));
				Assert.Equal(new[] { "Chapter", "Second part" }, Document.CurrentDocument.Headings.Select(h => h.Text));
			});
		}

		static bool RtfBold(RichTextBox box, int index)
		{
			// Only the one character at index is selected, so SelectionFont gives that character's
			// font.
			box.Select(index, 1);
			return box.SelectionFont.Bold;
		}
	}
}
