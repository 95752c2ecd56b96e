/*
 * Reads a text file line by line into one string, reporting progress as the share of bytes read,
 * and appends it to the document as a single new page. A cancel returns before any page is added,
 * and the finally block closes the reader on every path, including exceptions.
 */
using System.Text;
using System.IO;
using BelsaVan.Properties;


namespace BelsaVan.Model
{
    /// <summary>
    /// Import importer for unicode text file including newline character.
    /// </summary>
    class TextImporter : Importer
    {
        public TextImporter()
        {
            m_displayName = Resources.FormatDisplayNameText;
            m_fileExtensions = new string[] { "TXT" };
        }

        protected override void ImportImplementation(string filePath, Document document)
        {
            StreamReader reader = new StreamReader( filePath, System.Text.Encoding.Default, true );

            StringBuilder builder = new StringBuilder();
            int percentDone = 0;
            int lastReportedPercentDone = 0;

            try
            {
                // An empty file skips the loop and still adds one page with empty text.
                while( reader.Peek() >= 0 )
                {
                    builder.Append( reader.ReadLine() );
                    builder.Append( "\n" );

                    // Position counts bytes the reader has buffered, not bytes consumed, so a
                    // small file can report 100 after its first line.
                    percentDone = (int)(reader.BaseStream.Position * 100 / reader.BaseStream.Length);
                    if( percentDone > lastReportedPercentDone )
                    {
                        this.ReportProgress( percentDone );
                        lastReportedPercentDone = percentDone;
                    }

                    if( IsCancelRequested )
                    {
                        return;
                    }
                }

                // Appended the string to Document
                Page page = new Page(document);
                page.Append( builder.ToString() );
                document.AddPage( page );
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
