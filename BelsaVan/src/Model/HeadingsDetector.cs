using System.Collections.Generic;

namespace BelsaVan.Model
{
	//! Heading Detection
	class HeadingsDetector
	{
		//! detect the line numbers of probable headings
		//! \param document the document whose line numbers are to be calculated
		public IList<int> GetHeadingLineNumbers(IHeadingsDetectionProvider document)
		{
			m_provider = document;
			List<int> headingLineNumbers = new List<int>();
			int count = document.LineCount;
			// iterate lines of document and compare sizes of sample chars  
			for (int i = 0; i < count; i++)
			{
        if (IsHeading(i)) headingLineNumbers.Add(i);
			}
			return headingLineNumbers;
		}

		//! return true if the line represented by lineIndex is a heading
		private bool IsHeading(int lineIndex)
		{
			// next line must contain printable char
			int nextLineIndex = NextPrintableLine(lineIndex);
			if (nextLineIndex < 0) return false;
			// this line must not be empty
			string line = m_provider.Line(lineIndex);
			if (!Tools.StringHelper.HasPrintableChar(line)) return false;
			// check for bold line
			bool lineIsBold = m_provider.IsLineBold(lineIndex);
			bool nextLineFirstCharIsBold = m_provider.LineStartsWithBoldChar(nextLineIndex);
			float lineCharHeight = m_provider.FontSizeOfFirstChar(lineIndex);
			float nextCharHeight = m_provider.FontSizeOfFirstChar(nextLineIndex);

			if ((lineIsBold && !nextLineFirstCharIsBold) || lineCharHeight >= 3 + nextCharHeight) return true;
			return false;
		}

		//! return the index of the next line that contains at least one printable character
		private int NextPrintableLine(int startLineIndex)
		{
			for (int i = startLineIndex + 1; i < m_provider.LineCount; i++)
			{
				string line = m_provider.Line(i);
				if (Tools.StringHelper.HasPrintableChar(line)) return i;
			}
			return -1;
		}
     
		private IHeadingsDetectionProvider m_provider;
  }
}
