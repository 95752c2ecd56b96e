/*
 * A span of a document's text, given by start position and length. Text cuts it from the whole
 * document text on every call, and Page looks up the page holding the start position.
 */
using BelsaVan.Tools;

namespace BelsaVan.Model
{
	public class RegularTextUnit: TextUnit
	{
		Document m_document;
		int m_position;
		int m_length;

		public RegularTextUnit(Document document, int position, int length)
		{
			m_document = document;
			m_position = position;
			m_length = length;
		}

		#region TextUnit Members

		public override Document Document
		{
			get { return m_document; }
		}

		public Page Page
		{
			get { return m_document.GetPageFromPosition(m_position); }
		}

		public override int Position
		{
			get { return m_position; }
		}

		public override int Length
		{
			get { return m_length; }
		}

		public override string Text
		{
			get { return m_document.Text.Substring(m_position, m_length); }
		}

		public static RegularTextUnit InvalidTextUnit
		{
			// A null document and position -1 mark a unit that points nowhere; each get builds a
			// new object, so two results are never the same reference.
			get { return new RegularTextUnit(null, -1, 0); }
		}
		#endregion
	}
}
