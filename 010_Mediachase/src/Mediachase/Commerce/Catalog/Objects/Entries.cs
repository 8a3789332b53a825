using System;
using System.Linq;

namespace Mediachase.Commerce.Catalog.Objects
{
	/// <summary>
	/// Class Entries.
	/// </summary>
	[Serializable]
    [Obsolete("This class is no longer used. Use content types instead. Will remain at least until February 2019.")]
	public struct Entries
	{
		/// <summary>
		/// Gets or sets the total results.
		/// </summary>
		/// <value>The total results.</value>
		public Int32 TotalResults { get; set; }

		/// <summary>
		/// Gets or sets the total pages.
		/// </summary>
		/// <value>The total pages.</value>
		public Int32 TotalPages { get; set; }

		/// <summary>
		/// Gets or sets the entry.
		/// </summary>
		/// <value>The entry.</value>
		public Entry[] Entry { get; set; }

		/// <summary>
		/// Gets the <see cref="Entry"/> with the specified id.
		/// </summary>
		public Entry this[string id]
		{
			get
			{
				Entry entry = null;
				// Entry is null for a default struct, so lookups then return null.
				if (Entry != null)
				{
					// Ids are compared ignoring case. With duplicate ids the first match wins, and
					// null is returned when nothing matches.
					entry = Entry.FirstOrDefault(e => String.Compare(e.ID, id, true) == 0);
				}

				return entry;
			}
		}

		/// <summary>
		/// Gets the <see cref="Entry"/> with the specified index.
		/// </summary>
		public Entry this[int index]
		{
			get
			{
				Entry entry = null;
				// An index at or past the end returns null instead of throwing.
				if (Entry != null && Entry.Length > index)
				{
					entry = Entry[index];
				}

				return entry;
			}
		}
	}
}
