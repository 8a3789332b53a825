using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Provides method can analyze and convert string to mask object or
	/// analyze string by mask.
	/// </summary>
	public static class WildcardUtil
	{
		/// <summary>
		///	Determines whether specified string is match specified mask.
		/// </summary>
		/// <param name="Source">String Source.</param>
		/// <param name="Mask">String Mask.</param>
		/// <returns><c>TRUE</c> if specified string is match specified mask; otherwise returns <c>FALSE</c>.</returns>
		public static bool PatternMatch(string Source,string Mask)
		{
			// Two nulls match; a single null throws.
			if (Source == Mask)
				return true;

			if (Source == null)
				throw new ArgumentNullException("Source");
			if (Mask == null)
				throw new ArgumentNullException("Mask");

			// Each array has one extra zero char as a terminator, so a source that itself holds
			// '\0' is cut short at that point.
			char[] src = new char[Source.Length + 1];
			char[] msk = new char[Mask.Length + 1];
			Source.CopyTo(0, src, 0, Source.Length);
			Mask.CopyTo(0, msk, 0, Mask.Length);
			int si = 0,mi = 0;
			// Up to the first '*', characters must match one to one, with '?' matching any one
			// character.
			for (; src[si] != 0 && msk[mi] != '*'; mi++,si++)
				if (msk[mi] != src[si] && msk[mi] != '?')
					return false;
			int nSi = 0, nMi= 0;
			while (true)
			{
				// At end of source?
				if (src[si] == 0)
				{
					// Trailing stars match an empty rest of the source.
					for (; msk[mi] == '*'; mi++);
					if(msk[mi] != 0)
						return false;
					return true;
				}
				// Star: a trailing one matches the rest, otherwise remember the backtrack point.
				else if (msk[mi] == '*')
				{
					// A trailing star matches whatever remains.
					if (msk[++mi] == 0)
						return true;
					// Retries begin with the star consuming zero characters; each mismatch retries
					// with one more source character.
					nMi = mi;
					nSi = si + 1;
				}
				else if (msk[mi] == src[si] || msk[mi] == '?')
				{
					mi++;
					si++;
				}
				else
				{
					// A mismatch before any star has been seen retries from the start of the
					// pattern.
					mi = nMi;
					si = nSi++;
				}
			}
		}
	}
}
