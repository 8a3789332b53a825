/*
 * Matches a string against a wildcard mask, where '*' stands for any run of characters, including
 * none, and '?' for exactly one character. Matching is case-sensitive. The algorithm is the same
 * as FileUploaderContext.PatternMatch: an exact prefix scan up to the first '*', then a loop that
 * backtracks to the last '*' on a mismatch.
 */
using System;
using System.Collections.Generic;

namespace Mediachase.FileUploader
{
	public static class Pattern
	{
		/// <summary>
		/// Performs matching source string for pattern.
		/// </summary>
		/// <param name="Source">The source string.</param>
		/// <param name="Mask">The pattern string.</param>
		public static bool Match(String Source, String Mask)
		{
			if (Source == null)
				throw new ArgumentNullException("Source");
			if (Mask == null)
				throw new ArgumentNullException("Mask");
			if (Source == Mask)
				return true;

			char[] szSource = new char[Source.Length + 1];
			char[] szMask = new char[Mask.Length + 1];

			Source.CopyTo(0, szSource, 0, Source.Length);
			Mask.CopyTo(0, szMask, 0, Mask.Length);

			int j = 0;
			int i = 0;

			while (j < Source.Length && szMask[i] != '*')
			{
				if (szMask[i] != szSource[j] && szMask[i] != '?')
				{
					return false;
				}
				i++;
				j++;
			}

			int sp = 0, mp = 0;
			while (true)
			{
				// Example: matching "ab" against "ab*" reaches this branch, skips the trailing '*'
				// and returns true.
				if (szSource[j] == '\0')
				{
					while (szMask[i] == '*')
						i++;
					if (szMask[i] == '\0')
						return true;
					else
						return false;
				}
				else if (szMask[i] == '*')
				{
					if (szMask[++i] == '\0')
						return true;
					mp = i;
					sp = j + 1;
				}
				else if (szMask[i] == szSource[j] || szMask[i] == '?')
				{
					i++;
					j++;
				}
				else
				{
					i = mp;
					j = sp++;
				}
			}
		}
	}
}
