using System.Windows.Forms;

namespace BelsaVan.Tools
{
	/// <summary>
	/// Reads the formatting of single characters of a RichTextBox. Each call moves the selection.
	/// </summary>
	public static class RtfHelper
	{
		public static bool IsCharBold(RichTextBox richTextBox, int charIndex)
		{
			richTextBox.Select(charIndex, 1);
			return richTextBox.SelectionFont != null && richTextBox.SelectionFont.Bold;
		}

		public static float FontSize(RichTextBox richTextBox, int charIndex)
		{
			richTextBox.Select(charIndex, 1);
			return richTextBox.SelectionFont != null ? richTextBox.SelectionFont.Size : 0;
		}

		/// <summary>
		/// True when every printable character of the line holding charIndex is bold.
		/// </summary>
		public static bool IsLineBold(RichTextBox richTextBox, int charIndex)
		{
			int line = richTextBox.GetLineFromCharIndex(charIndex);
			int start = richTextBox.GetFirstCharIndexFromLine(line);
			string text = richTextBox.Lines[line];
			for (int i = 0; i < text.Length; i++)
			{
				if (!char.IsWhiteSpace(text[i]) && !IsCharBold(richTextBox, start + i))
					return false;
			}
			return true;
		}
	}
}
