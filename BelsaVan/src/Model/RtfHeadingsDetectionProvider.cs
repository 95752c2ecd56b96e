/*
 * Precomputes the formatting of each line of a RichTextBox for heading detection. The constructor
 * walks the box's Lines once and finds the first printable character of each line. For that
 * character it records the absolute character index, its boldness, the whole-line boldness and the
 * font size, in a LineInfo array that runs parallel to the Lines array. The query methods only
 * index into these two arrays, so they reflect the text as it was at construction. While scanning,
 * the constructor moves the box's selection to each examined character and leaves it on the last
 * one.
 */
using System.Windows.Forms;
using BelsaVan.Tools;
using System.Management;

namespace BelsaVan.Model
{
  internal struct LineInfo
  {
    private int m_characterIndex;
    private bool m_isFirstCharBold;
    private bool m_isLineBold;
    private float m_fontSize;

    public LineInfo(int characterIndex, bool isFirstCharBold, bool isLineBold, float fontSize)
    {
      m_characterIndex = characterIndex;
      m_isFirstCharBold = isFirstCharBold;
      m_isLineBold = isLineBold;
      m_fontSize = fontSize;
    }

    public int CharacterIndex
    {
      get
      {
        return m_characterIndex;
      }
      set
      {
        m_characterIndex = value;
      }
    }

    public bool IsFirstCharBold
    {
      get
      {
        return m_isFirstCharBold;
      }
      set
      {
        m_isFirstCharBold = value;
      }
    }

    public bool IsLineBold
    {
      get
      {
        return m_isLineBold;
      }
      set
      {
        m_isLineBold = value;
      }
    }

    public float FontSize
    {
      get
      {
        return m_fontSize;
      }
      set
      {
        m_fontSize = value;
      }
    }
  }

  internal class RtfHeadingsDetectionProvider: IHeadingsDetectionProvider
  {
    RichTextBox m_richTextBox;
    string[] m_lines;
    LineInfo[] m_lineInfo;

    public RtfHeadingsDetectionProvider(RichTextBox richTextBox)
    {
      m_richTextBox = richTextBox;
      m_lines = richTextBox.Lines;

      m_lineInfo = new LineInfo[m_lines.Length];
      int charIndex = 0;
      for (int i = 0; i < m_lines.Length; i++)
      {
        bool isCharBold = false;
        bool isLineBold = false;
        float fSize = 0;
        string line = m_lines[i];
        // A negative result means the line has no printable character, so the formatting queries
        // are skipped and the line keeps false, false and font size 0.
        int nPrintableCharIndex = StringHelper.IndexOfPrintableChar(line);
        if(nPrintableCharIndex >= 0)
        {
          // only for first printable char in line:
          m_richTextBox.Select(charIndex + nPrintableCharIndex, 1);
          // The position passed is absolute within the whole box text: the line's start index plus
          // the offset of its first printable character.
          isCharBold = RtfHelper.IsCharBold(m_richTextBox, charIndex + nPrintableCharIndex);
          fSize = RtfHelper.FontSize(m_richTextBox, charIndex + nPrintableCharIndex);
          isLineBold = RtfHelper.IsLineBold(m_richTextBox, charIndex + nPrintableCharIndex);
        }

        // The stored CharacterIndex is the line's start, not the printable character's position;
        // GetFirstCharIndexFromLine returns this value.
        m_lineInfo[i] = new LineInfo(charIndex, isCharBold, isLineBold, fSize);
        // Adds the line length plus one for the line break between Lines entries; for example,
        // lines "ab" and "cd" start at 0 and 3.
        charIndex += m_lines[i].Length + 1;
      }
    }
    
    public int LineCount
    {
      get
      {
        return m_lines.Length;
      }
    }

    /// <summary>
    /// lineNumber must be in 0..LineCount-1 here and in the methods below; any other value throws
    /// IndexOutOfRangeException from the array access.
    /// </summary>
    public string Line(int lineNumber)
    {
      return m_lines[lineNumber];
    }

    public bool LineStartsWithBoldChar(int lineNumber)
    {
      return m_lineInfo[lineNumber].IsFirstCharBold;
    }

    public bool IsLineBold(int lineNumber)
    {
      return m_lineInfo[lineNumber].IsLineBold;
    }

    public float FontSizeOfFirstChar(int lineNumber)
    {
      return m_lineInfo[lineNumber].FontSize;
    }

    public int GetFirstCharIndexFromLine(int lineNumber)
    {
      return m_lineInfo[lineNumber].CharacterIndex;
    }
  }
}
