using System;
using System.Collections.Generic;
using System.IO;
using BelsaVan.Tools;

namespace BelsaVan.Model
{
	/// <summary>
	/// One heading in the <see cref="Document"/>. The position and the length of the heading
	/// are returned in document character indices.
	/// </summary>
	[Serializable]
	public class Heading: TextUnit
	{
		//
		// constructor
		//
		public Heading(Page page, int offset) // offset = offset in the page
		{
			// offset is relative to the page text. Position reads the page position on every call,
			// so it follows the page when the page moves in the document.
			m_page = page;
			m_offset = offset;
		}

		#region Private members
		Page m_page;
		int m_offset;
		#endregion

		#region TextUnit Members

		/// <summary>
		/// Heading text.
		/// </summary>
		public override string Text
		{
			get
			{
				// Returns the rest of the line without the line break, or null when offset is at
				// the end of the page text. ReadLine also stops at '\r', while Length counts only
				// up to '\n'.
				StringReader reader = new StringReader(m_page.Text.Substring(m_offset));
				return reader.ReadLine();
			}
		}

		/// <summary>
		/// Position of the heading in document characters.
		/// </summary>
		public override int Position
		{
			get { return m_page.Position + m_offset; }
		}

		/// <summary>
		/// Lenght of the heading in characters.
		/// </summary>
		public override int Length
		{
			get 
			{
				// Counts through the terminating '\n'; offset 4 with the '\n' at 9 gives 6. On a
				// last line without '\n', end is the text length, so the span reaches one past the
				// page text.
				int end = StringHelper.IndexOfLineEnd(m_page.Text, m_offset);
				return end - m_offset + 1;
			}
		}

		#endregion

		#region Document-related properties
		/// <summary>
		/// <see cref="Document"/> this heading belongs to.
		/// </summary>
		public override Document Document
		{
			get { return m_page.Document; }
		}

		/// <summary>
		/// <see cref="Page"/> this heading belongs to.
		/// </summary>
		public Page Page
		{
			get { return m_page; }
		}
		#endregion

		#region Misc
		/// <summary>
		/// Returns heading text and a number of the page it belongs to: "Heading text (page 3)".
		/// </summary>
		/// <returns>Heading text and the number of the page it belongs to.</returns>
		public override string ToString()
		{
			// Text is argument 0 and the page number is argument 1 of the resource format.
			return string.Format(Properties.Resources.TextHeadingRepresentation, Text, Page.PageNumber);
		}

		#endregion

		#region Text comparer

		/// <summary>
		/// Returns an object capable of comparing two <see cref="Heading"/> objects.
		/// </summary>
		/// <returns>An object capable of comparing two <see cref="Heading"/> objects.</returns>
		public static TextComparer GetTextComparer()
		{
			return new TextComparer();
		}

		/// <summary>
		/// An object capable of comparing two <see cref="Heading"/> objects.
		/// </summary>
		public class TextComparer: IComparer<Heading>, System.Collections.IComparer
		{
			#region IComparer<Heading> Members

			/// <summary>
			/// Gets the text of the two <see cref="Heading"/> objects and compares these text objects.
			/// </summary>
			/// <param name="heading1">The first <see cref="Heading"/> object to compare.</param>
			/// <param name="heading2">The second <see cref="Heading"/> object to compare.</param>
			/// <returns>An integer that indicates the relative values of the text objects in the <see cref="Heading"/> objects, as shown in the following table.
			/// Value        Meaning
			/// Less than 0	 heading1 is less than heading2.
			/// 0            heading1 equals heading2.
			/// Greater than 0 heading1 is greater than heading2.</returns>
			public int Compare(Heading heading1, Heading heading2)
			{
				// Culture-sensitive comparison under the current culture. A heading whose Text is
				// null throws here.
				return heading1.Text.CompareTo(heading2.Text);
			}

			#endregion

			#region IComparer Members

			/// <summary>
			/// Gets the text of the two <see cref="Heading"/> objects and compares these text objects.
			/// </summary>
			/// <param name="heading1">The first <see cref="Heading"/> object to compare.</param>
			/// <param name="heading2">The second <see cref="Heading"/> object to compare.</param>
			/// <returns>An integer that indicates the relative values of the text objects in the <see cref="Heading"/> objects, as shown in the following table.
			/// Value        Meaning
			/// Less than 0	 heading1 is less than heading2.
			/// 0            heading1 equals heading2.
			/// Greater than 0 heading1 is greater than heading2.</returns>
			public int Compare(object heading1, object heading2)
			{
				// Arguments that are not Heading objects throw InvalidCastException.
				return Compare((Heading)heading1, (Heading)heading2);
			}

			#endregion
		}

		#endregion
	}
}
