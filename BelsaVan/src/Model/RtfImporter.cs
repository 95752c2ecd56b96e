/*
 * Imports an RTF file as a single page. It loads the file into a hidden RichTextBox and copies the
 * control's plain text into the page. A heading is added at the first character of each line that
 * HeadingsDetector picks, and the page is then added to the document.
 */
using System.Windows.Forms;
using System.Collections.Generic;

using BelsaVan.Properties;

namespace BelsaVan.Model
{
    internal class RtfImporter : Importer
    {
        public RtfImporter()
        {
            this.m_displayName = Resources.FormatDisplayNameRtf;
            // GetImporter compares extensions in lower case, so this matches ".rtf" in any case.
            this.m_fileExtensions = new string[]{"RTF"};
        }

        protected override void ImportImplementation(
            string filePath,
            Document document
        )
        {
            // Cancellation is checked only here; once loading starts, the import runs to the end.
            if (this.IsCancelRequested)
                return;

            this.ReportProgress(20);

            Page page = new Page(document);

            RtfToPage(filePath, page);

            document.AddPage(page);

            this.ReportProgress(100);
        }

        public static void RtfToPage(
            string filePath,
            Page page
        )
        {
            RichTextBox richTextBox = new RichTextBox();
            // With wrapping off, the control's line indexes follow the text's own line breaks
            // rather than the control's width.
            richTextBox.WordWrap = false;
            richTextBox.Multiline = true;

            // If loading throws, the control is still disposed; the exception reaches DoWork and
            // becomes a Failure result.
            try
            {
                richTextBox.LoadFile(filePath, RichTextBoxStreamType.RichText);

                page.Append(richTextBox.Text);

                // Positions are offsets into the control's text, so they match the page's text
                // only when the page was empty before the Append.
                List<int> headingPositions = CalculateHeadingPositions(richTextBox);

                foreach (int headingPosition in headingPositions)
                {
                    page.AddHeading(headingPosition);
                }
            }
            finally
            {
                richTextBox.Dispose();
            }
        }

        /// <summary>
        /// Maps the detector's heading line numbers to character indexes through the provider,
        /// keeping the detector's order.
        /// </summary>
        private static List<int> CalculateHeadingPositions(
            RichTextBox richTextBox
        )
        {
            HeadingsDetector detector = new HeadingsDetector();
            RtfHeadingsDetectionProvider provider = new RtfHeadingsDetectionProvider(richTextBox);

            IList<int> headingLines = detector.GetHeadingLineNumbers(provider);

            List<int> headingPositions = new List<int>();

            foreach (int headingLine in headingLines)
            {
                int headingPosition = provider.GetFirstCharIndexFromLine(headingLine);
                headingPositions.Add(headingPosition);
            }

            return headingPositions;
        }
    }
}
