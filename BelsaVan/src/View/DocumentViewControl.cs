using System;
using System.Drawing;
using System.Windows.Forms;

using BelsaVan.Model;
using BelsaVan.Presenter;

namespace BelsaVan.View
{
	/// <summary>
	/// The read-only document text of the main form. Caret moves made by the user are reported to
	/// the presenter; selection changes made through IDocumentView are not, so nothing loops.
	/// </summary>
	public class DocumentViewControl : RichTextBox, IDocumentView
	{
		private DocumentPresenter m_presenter;

		// Above zero while this control moves the selection itself.
		private int m_selectingInternally;

		// True while the presenter is told about a caret move; its answering SetCursor is skipped
		// so the user's selection stays.
		private bool m_reportingPosition;

		// Made from Font when first needed. Not disposed: the text may still refer to it.
		private Font m_headingFont;

		public DocumentViewControl()
		{
			this.ReadOnly = true;
			this.BackColor = SystemColors.Window;
			this.HideSelection = false;
			this.DetectUrls = false;
		}

		public DocumentPresenter Presenter
		{
			set { m_presenter = value; }
		}

		/// <summary>
		/// Replacing the text also drops all marks.
		/// </summary>
		public string DocumentText
		{
			set
			{
				m_selectingInternally++;
				try
				{
					this.Text = value;
					Format(0, this.TextLength, this.Font, this.ForeColor, this.BackColor);
				}
				finally
				{
					m_selectingInternally--;
				}
			}
		}

		public void AppendDocumentText(string text)
		{
			m_selectingInternally++;
			try
			{
				int start = this.TextLength;
				this.AppendText(text);
				// Appended text would take the marks of the text before it.
				Format(start, this.TextLength - start, this.Font, this.ForeColor, this.BackColor);
			}
			finally
			{
				m_selectingInternally--;
			}
		}

		public int CursorStart
		{
			get { return this.SelectionStart; }
		}

		public int CursorLength
		{
			get { return this.SelectionLength; }
		}

		public void SetCursor(int cursorStart, int cursorLength)
		{
			if (m_reportingPosition)
			{
				return;
			}

			m_selectingInternally++;
			try
			{
				this.Select(cursorStart, cursorLength);
				this.ScrollToCaret();
			}
			finally
			{
				m_selectingInternally--;
			}
		}

		public void Mark(Heading heading)
		{
			if (m_headingFont == null)
			{
				m_headingFont = new Font(this.Font, FontStyle.Bold | FontStyle.Underline);
			}
			Format(heading.Position, MarkLength(heading), m_headingFont, Color.Empty, Color.Empty);
		}

		public void Unmark(Heading heading)
		{
			Format(heading.Position, MarkLength(heading), this.Font, Color.Empty, Color.Empty);
		}

		public void Mark(Bookmark bookmark)
		{
			Format(bookmark.Position, bookmark.Length, null, Color.Blue, Color.Yellow);
		}

		public void Unmark(Bookmark bookmark)
		{
			Format(bookmark.Position, bookmark.Length, null, this.ForeColor, this.BackColor);
		}

		/// <summary>
		/// The heading's line without its line break: Heading.Length may reach into the next
		/// page, and Mono carries a format ending after a line break onto the next character.
		/// </summary>
		private static int MarkLength(Heading heading)
		{
			string text = heading.Text;
			return (text == null) ? 0 : text.Length;
		}

		/// <summary>
		/// Sets the font and the colours (each unless null or empty) of a range, which is cut to
		/// the text, and puts the selection back.
		/// </summary>
		private void Format(int start, int length, Font font, Color foreColor, Color backColor)
		{
			int selectionStart = this.SelectionStart;
			int selectionLength = this.SelectionLength;

			m_selectingInternally++;
			try
			{
				start = Math.Min(Math.Max(start, 0), this.TextLength);
				this.Select(start, Math.Max(Math.Min(length, this.TextLength - start), 0));
				if (font != null)
				{
					this.SelectionFont = font;
				}
				if (!foreColor.IsEmpty)
				{
					this.SelectionColor = foreColor;
				}
				if (!backColor.IsEmpty)
				{
					this.SelectionBackColor = backColor;
				}
				this.Select(selectionStart, selectionLength);
			}
			finally
			{
				m_selectingInternally--;
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			m_headingFont = null;
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);

			if ((m_selectingInternally == 0) && !m_reportingPosition && (m_presenter != null) && (Document.CurrentDocument != null))
			{
				m_reportingPosition = true;
				try
				{
					m_presenter.OnPositionInViewChanged();
				}
				finally
				{
					m_reportingPosition = false;
				}
			}
		}
	}
}
