/*
 * Writes the current document as UTF-8 text, page after page. Each '\n' becomes the platform line
 * break, every page ends with a form feed (0x0C), and the writer closes even when writing fails.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using BelsaVan.Properties;

namespace BelsaVan.Model
{
	class TextExporter : Exporter
	{
		public TextExporter() : base(Resources.FormatDisplayNameText, "TXT") {}

		protected override void ExportImplementation(string filePath)
		{
			StreamWriter w = new StreamWriter(filePath, false, Encoding.UTF8);

			Document doc = Document.CurrentDocument;


			int totalPages = doc.PageCount;
			int currentPage = 0;
			int prevProgress = 0;

			try
			{
				foreach (Page page in doc.Pages)
				{
					string text = page.Text.Replace("\n", Environment.NewLine);
					w.Write(text + "\x0c");
					currentPage++;
					// With zero pages the loop body never runs, so this division never sees a zero
					// count. Three pages report 33, 66, then 100.
					int progress = currentPage * 100 / totalPages;
					if (progress != prevProgress)
					{
						ReportProgress(progress);
					}
					prevProgress = progress;
				}
			}
			finally
			{
				w.Close();
			}
		}
	}
}
