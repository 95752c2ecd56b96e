using System;

namespace BelsaVan.Tools
{
	/// <summary>
	/// Contains some convenience methods for working with strings and text.
	/// </summary>
	public static class StringHelper
	{
		#region Printable chars

		/// <summary>
		/// Returns the index of the first printable character in a <paramref name="text"/>.
		/// Default position of the character in a <paramref name="text"/> is 0.
		/// </summary>
		/// <param name="text">A string object containing the <paramref name="text"/> to search.</param>
		/// <param name="startIndex">An integer indicating the starting position.</param>
		/// <param name="endIndex">An integer indicating the ending position.</param>
		/// <returns>Index of the printable character, -1 in case of error.</returns>
		public static int IndexOfPrintableChar(string text, int startIndex, int endIndex)
		{
			// endIndex is exclusive. Indices outside the text throw instead of returning -1.
			for (int i = startIndex; i < endIndex; i++)
			{
				if (IsPrintableChar(text[i]))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns the index of the first printable character in a string, starting from a given position.
		/// </summary>
		/// <param name="text">A string object containing the text to search.</param>
		/// <param name="startIndex">An integer indicating the starting position.</param>
		/// <returns>Index of the printable character, -1 in case of error.</returns>
		public static int IndexOfPrintableChar(string text, int startIndex)
		{
			return IndexOfPrintableChar(text, startIndex, text.Length);
		}

		/// <summary>
		/// Returns the index of the first printable character in a string.
		/// </summary>
		/// <param name="text">A string object containing the text to search.</param>
		/// <returns>Index of the printable character, -1 in case of error.</returns>
		public static int IndexOfPrintableChar(string text)
		{
			return IndexOfPrintableChar(text, 0);
		}

		/// <summary>
		/// Checks if a string has at least one printable character.
		/// </summary>
		/// <param name="text">A string object containing the text to search.</param>
		/// <returns>True if the string has a printable character, otherwise False.</returns>
		public static bool HasPrintableChar(string text)
		{
			return (IndexOfPrintableChar(text) >= 0);
		}

		/// <summary>
		/// Returns the index of the last printable character in a string, starting from a given position.
		/// </summary>
		/// <param name="text">A string object containing the text to search.</param>
		/// <param name="startIndex">An integer indicating the starting position.</param>
		/// <returns>Index of the printable character, -1 in case of error.</returns>
		public static int LastIndexOfPrintableChar(string text, int startIndex)
		{
			// Scans backwards from startIndex inclusive, so startIndex must be below the text
			// length.
			for (int i = startIndex; i >= 0; i--)
			{
				if (IsPrintableChar(text[i]))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns the index of the last printable character in a string.
		/// </summary>
		/// <param name="text">A string object containing the text to search.</param>
		/// <returns>Index of the printable character, -1 in case of error.</returns>
		public static int LastIndexOfPrintableChar(string text)
		{
			// Empty text gives -1 without reading any character.
			return LastIndexOfPrintableChar(text, text.Length - 1);
		}

		/// <summary>
		/// Checks if a character is printable.
		/// </summary>
		/// <param name="character">Character to check.</param>
		/// <returns>True if the parameterer is a printable character, otherwise False.</returns>
		public static bool IsPrintableChar(char character)
		{
			// Spaces, tabs and line breaks are all non-printable here, so they act as word
			// separators.
			return !Char.IsControl(character) && !Char.IsWhiteSpace(character);
		}

		#endregion

		#region Line borders

		/// <summary>
		/// Returns the starting index of the line containing a specific index in a text.
		/// </summary>
		/// <param name="text">Text to search.</param>
		/// <param name="position">Position of the text unit to start from (i.e. any index that the text unit contains).</param>
		/// <returns>Position of the beginning of the line.</returns>
		public static int IndexOfLineStart(string text, int position)
		{
			// The line starts after the '\n' found before it; "ab\ncd" at 4 gives 3. Only the
			// first line yields 0.
			int start = text.LastIndexOf('\n', position); //returns -1 in case of error
			if (start < 0)
			{
				return 0;
			}

			return start + 1;
		}

		/// <summary>
		/// Returns the ending index of the line containing a specific index in a text.
		/// This is a position of a line feed ('\n') character that ends this line. 
		/// </summary>
		/// <param name="text">Text to search.</param>
		/// <param name="position">Position of the text unit to start from (i.e. any index that the text unit contains).</param>
		/// <returns>Position of the end of the line (position of the line feed). Returns <see cref="String.Length"/> in case of error.</returns>
		public static int IndexOfLineEnd(string text, int position)
		{
			// "ab\ncd" from 0 gives 2. From 3 it gives 5, the text length, because the last line
			// has no '\n'. A position on a '\n' returns itself.
			int end = text.IndexOf('\n', position);
			if (end < 0)
			{
				return text.Length;
			}

			return end;
		}
		#endregion

		#region Word borders

		/// <summary>
		/// Returns the starting index of the word containing a specific index in a text.
		/// </summary>
		/// <param name="text">Text to search.</param>
		/// <param name="position">Position of the text unit to start from (i.e. any index that the text unit contains).</param>
		/// <returns>Position of the beginning of the word, -1 in case of error.</returns>
		public static int IndexOfWordStart(string text, int position)
		{
			// An out-of-range position gives -1, which also covers the empty string.
			if (position < 0 || position > text.Length - 1)
			{
				return -1;
			}

			if (position == 0)
			{
				return position;
			}

			// "ab cd" at 4 gives 3. A position on a space yields the start of the word before it:
			// "ab cd" at 2 gives 0.
			for (int i = position - 1; i >= 0; i--)
			{
				if (!(IsPrintableChar(text[i])))
				{
					return i + 1;
				}
			}

			return 0;
		}

		/// <summary>
		/// Returns the ending index of the word containing a specific index in a text.
		/// </summary>
		/// <param name="text">Text to search.</param>
		/// <param name="position">Position of the text unit to start from (i.e. any index that the text unit contains).</param>
		/// <returns>Position of the end of the word, -1 in case of error.</returns>
		public static int IndexOfWordEnd(string text, int position)
		{
			if (position < 0 || position > text.Length - 1)
			{
				return -1;
			}

			if (position == text.Length - 1)
			{
				return position;
			}

			// "ab cd" at 0 gives 1. A position on a space yields the end of the word after it: "ab
			// cd" at 2 gives 4.
			for (int i = position + 1; i < text.Length; i++)
			{
				if (!(IsPrintableChar(text[i])))
				{
					return i - 1;
				}
			}

			return (text.Length - 1);
		}

		/// <summary>
		/// Checks whether the text part is a word or there are some letters or digits before or after it.
		/// </summary>
		/// <param name="text">Text to check.</param>
		/// <param name="position">Starting position of the text fragment to check.</param>
		/// <param name="length">Length of the text fragment to check.</param>
		/// <returns>True, if the text fragment is a word, False if there are letters before or after it.</returns>
		public static bool IsWord(string text, int position, int length)
		{
			// Only a letter or digit on either side disqualifies the fragment. "cat" in "cat," is
			// a word, but "cat" in "cats" is not.
			return 
				((position == 0) || (!Char.IsLetterOrDigit(text[position - 1]))) 
				&& 
				((position + length >= text.Length) || (!Char.IsLetterOrDigit(text[position + length])));
		}

		#endregion

		#region Searching text

		/// <summary>
		/// Searches the local text part (i.e. paragraph or table) for the given text part and returns the position of the fragment found in the document.
		/// </summary>
		/// <param name="text">Text to search.</param>
		/// <param name="toFind">Text to find.</param>
		/// <param name="firstPosition">Position in the document to begin searching from.</param>
		/// <param name="lastPosition">Position not to exceed when searching for next fragments.</param>
		/// <param name="forward">True, if search should be forward, False if search should be backwards.</param>
		/// <param name="matchCase">True, if search should be case-sensitive, False if search should be case-insensitive.</param>
		/// <param name="matchWord">True, if the search should match the whole word, False if a part of the word match is enough.</param>
		/// <returns>Position of the taxt fragment found, -1 if fragment is not found.</returns>
		public static int SearchText(string text, string toFind, int firstPosition, int lastPosition, bool forward, bool matchCase, bool matchWord)
		{
			// Both modes compare under current-culture rules.
			StringComparison compare = ((matchCase) ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
			int startPosition = ((forward) ? firstPosition : lastPosition);
			// Both bounds are inclusive; 10 to 19 searches 10 characters.
			int searchLength = lastPosition - firstPosition + 1;

			int result;
			if (forward)
			{
				// A match must lie wholly inside the range to be found.
				result = text.IndexOf(toFind, startPosition, searchLength, compare);
				if (result < 0)
				{
					return -1;
				}
				if (matchWord)
				{
					// A rejected match restarts the search one character after its start, so
					// overlapping candidates are still tried.
					while (!IsWord(text, result, toFind.Length))
					{
						startPosition = result + 1;
						searchLength = lastPosition - startPosition + 1;
						result = text.IndexOf(toFind, startPosition, searchLength, compare);
						if (result < 0)
						{
							return -1;
						}
					}
				}
			}
			else
			{
				// Searches backward from lastPosition and finds only matches lying wholly inside
				// the range, so a match must end by lastPosition.
				result = text.LastIndexOf(toFind, startPosition, searchLength, compare);
				if (result < 0)
				{
					return -1;
				}
				if (matchWord)
				{
					while (!IsWord(text, result, toFind.Length))
					{
						// Restarts one character before the rejected match. The guard returns -1
						// before LastIndexOf would get an empty or negative range.
						startPosition = result - 1;
						searchLength = startPosition - firstPosition + 1;
						if (startPosition < 0 || searchLength <= 0)
						{
							return -1;
						}
						result = text.LastIndexOf(toFind, startPosition, searchLength, compare);
						if (result < 0)
						{
							return -1;
						}
					}
				}
			}
			return result;
		}

		#endregion

	}
}
