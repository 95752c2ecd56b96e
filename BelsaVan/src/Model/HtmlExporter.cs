/*
 * Exports the current document as XHTML. The text is split at '\n' into paragraphs; a paragraph
 * whose start offset equals some heading's Position becomes an H1, and any other becomes text
 * followed by a line break.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BelsaVan.Properties;

namespace BelsaVan.Model
{
	class HtmlExporter: Exporter
	{
		public HtmlExporter() : base(Resources.FormatDisplayNameHtml, "htm", "html", "xhtml", "xml") {}

		protected override void ExportImplementation(string filePath)
		{
			FileInfo oldInfo = new FileInfo(Document.CurrentDocument.FilePath);
			XhtmlWriter w = new XhtmlWriter(oldInfo.Name);

			string[] paragraphs = Document.CurrentDocument.Text.Split('\n');
			int totalParagraphs = paragraphs.Length;
			int currentParagraph = 0;
			int prevProgress = 0;

			IList<Heading> headings = Document.CurrentDocument.Headings;
			List<int> headerPositions = new List<int>();
			for (int i = 0; i < headings.Count; i++)
			{
				headerPositions.Add(headings[i].Position);
			}

			int pos = 0;

			foreach (string paragraph in paragraphs)
			{
				if (headerPositions.Contains(pos))
				{
					w.AddH1(paragraph);
				}
				else 
				{
					w.AddText(paragraph);
					w.AddBr();
				}

                // The +1 counts the '\n' that Split removed, so pos stays equal to document
                // offsets: "ab\ncd" gives 0, then 3.
                pos += paragraph.Length + 1;

				currentParagraph++;
				// Whole percent, reported only when it rises: with 300 paragraphs, steps 1 and 2
				// both give 0, and step 3 gives 1.
				int progress = currentParagraph * 100 / totalParagraphs;
				if (progress > prevProgress)
				{
					ReportProgress(progress);
				}
				prevProgress = progress;
			}
			w.Save(filePath);
			ReportProgress(100);
		}
	}
}
