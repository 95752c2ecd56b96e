using System.Collections.Generic;

namespace BelsaVan.Model
{
	///<summary>
	/// This class holds a OCR result page. Its purpose is to provide information about page's lines to the Headings Detector.
	///</summary>
	public class RecognizedPage : IRecognizedPage
	{
		private PageOrientation m_orientation;

		///<summary>
		///Constructor.
		///</summary>
		///<param name="orientation">
		///Page orientation.
		///</param>
		public RecognizedPage(PageOrientation orientation)
		{
			m_orientation = orientation;
		}

		///<summary>
		/// Adds a line to the RecognizedPage.
		///</summary>
		///<param name="text">The recognized text.</param>
		///<param name="bold">Signalizes whether the fonts of the recognized text are bold or not.</param>
		///<param name="fontSize">Signalizes what is the font size of the recognized text.</param>
		public void AddLine(string text, bool bold, int fontSize)
		{
			// Lines are kept in the order they are added; that order defines the line numbers.
			m_lines.Add(new RawLine(text, bold, fontSize));
		}

        ///<summary>
        /// Returns the recognized text of the given line.
        ///</summary>
        ///<param name="lineNumber">The line index of the recognized text.</param>
        public string Line(int lineNumber)
        {
            // lineNumber is zero-based; an index outside 0 to LineCount-1 throws
            // ArgumentOutOfRangeException.
            return m_lines[lineNumber].Text;
        }

        ///<summary>
        /// Returns whether the first character of the given line is bold or not.
        ///</summary>
        ///<param name="lineNumber"> The line index of the recognized text.</param>
         public bool LineStartsWithBoldChar(int lineNumber)
         {
		     // This returns the bold flag given for the line as a whole, which callers read as the
		     // first character's style.
		     return m_lines[lineNumber].Bold;
         }
		
         ///<summary>
         /// Returns the font size of the first character of the given line.
        ///</summary>
        ///<param name="lineNumber"> The line index of the recognized text.</param>
         public float FontSizeOfFirstChar(int lineNumber)
         {
			// AddLine takes an int size, so values are whole points even though the type is float.
			return m_lines[lineNumber].FontSize;
         }

         ///<summary>
         /// Returns the number of recognized lines on the current RecognizedPage.
         ///</summary>
         public int LineCount
         {
			get { return m_lines.Count; }
         }

         ///<summary>
         /// It describes the orientation of the RecognizedPage.
         ///</summary>
         public PageOrientation Orientation
         {
			get { return m_orientation; }
         }

         /// <summary>
         /// The list starts empty, so LineCount is 0 until lines are added.
         /// </summary>
         List<RawLine> m_lines = new List<RawLine>();

         ///<summary>
         /// A single recognized line with its formatting.
         ///</summary>
         private class RawLine
         {
			/// <summary>
			/// A plain holder whose values are fixed when the line is added.
			/// </summary>
			public string Text;
			public bool Bold;
			public float FontSize;

			public RawLine(string text, bool bold, float fontSize)
			{
				Text = text;
				Bold = bold;
				FontSize = fontSize;
			}
         }
	} // class RecognizedPage
}
