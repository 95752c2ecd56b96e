/*
 * Exports the current document as RTF. It loads the plain text into an unshown RichTextBox, makes
 * each heading's line bold, and saves the box's content. Progress jumps to 40, 50 and 100, and a
 * cancel is checked between those steps.
 */
using System;
using System.Windows.Forms;
using BelsaVan.Properties;

namespace BelsaVan.Model
{
	class RtfExporter: Exporter
	{
		public RtfExporter() : base(Resources.FormatDisplayNameRtf, "RTF") {}

		protected override void ExportImplementation(string filePath)
		{
			Document doc = Document.CurrentDocument;

			RichTextBox textBox = new RichTextBox();
			try
			{
				textBox.Clear();
				textBox.Text = doc.Text;
				ReportProgress(40);

				// Returning here or at the next check leaves no file written, because SaveFile has
				// not yet run.
				if (IsCancelRequested)
				{
					return;
				}

				//Make headings bold (the line without its line break, which Mono would format too)
				foreach (Heading heading in doc.Headings)
				{
					textBox.Select(heading.Position, heading.Length - 1);
					using (System.Drawing.Font boldFont = new System.Drawing.Font(textBox.Font, textBox.SelectionFont.Style | System.Drawing.FontStyle.Bold))
					{
						textBox.SelectionFont = boldFont;
					}
				}

				textBox.SelectAll();

				ReportProgress(50);

				if (IsCancelRequested)
				{
					return;
				}

				textBox.SaveFile(filePath);
				ReportProgress(100);
			}
			finally
			{
				textBox.Dispose();
			}
		}
	}
}
