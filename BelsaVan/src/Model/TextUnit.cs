/*
 * Abstract base for pieces of a document that have a position, a length and text. IsValid,
 * HasPosition, the implicit conversion to int and the position comparer are all built on Position.
 */
using System;
using System.Collections.Generic;

namespace BelsaVan.Model
{
	[Serializable]
	public abstract class TextUnit
	{
		public abstract Document Document
		{
			get;
		}

		public abstract int Position
		{
			get;
		}

		public abstract int Length
		{
			get;
		}

		public abstract string Text
		{
			get;
		}

		public virtual bool IsValid
		{
			get
			{
				return (this.Position >= 0);
			}
		}

		/// <summary>
		/// The range is inclusive: position 10 with length 3 covers 10 to 12, and length 0 covers
		/// nothing.
		/// </summary>
		public virtual bool HasPosition(int position)
		{
			int startPosition = this.Position;
			int endPosition = startPosition + this.Length - 1;

			return (position >= startPosition) && !(position > endPosition);
		}

		/// <summary>
		/// Lets a unit stand wherever an int position is expected; a null unit throws
		/// NullReferenceException.
		/// </summary>
		public static implicit operator int(TextUnit unit)
		{
			return unit.Position;
		}

		#region Comparing

		public static TextPositionComparer GetTextPositionComparer(
		)
		{
			return new TextPositionComparer();
		}

		public class TextPositionComparer : IComparer<TextUnit>, System.Collections.IComparer
		{
			public int Compare(
				TextUnit unit1,
				TextUnit unit2
			)
			{
				return unit1.Position.CompareTo(unit2.Position);
			}

			#region IComparer implementation
			public int Compare(
				object unit1,
				object unit2
			)
			{
				return this.Compare((TextUnit)unit1, (TextUnit)unit2);
			}
			#endregion
		}

		#endregion
	}
}
