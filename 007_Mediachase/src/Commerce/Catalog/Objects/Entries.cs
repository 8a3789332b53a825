using System;
using System.Linq;
using System.Xml.Serialization;

namespace Mediachase.Commerce.Catalog.Objects
{
	/// <summary>
	/// Wraps a collection of <see cref="Entry"/> instances with paging information.
	/// </summary>
    [Serializable]
	internal struct Entries
	{
		/// <summary>
		/// Indexer into Entry collection by id
		/// </summary>
		/// <param name="id">ID (SKU)of requested Entry</param>
		/// <returns>The entry with given id</returns>
        public Entry this[String id] { 
            get
            {
                Entry find = null;
                // Null when the array is unset or no ID matches; the match ignores case, so "ab-1"
                // finds "AB-1".
                if (Entry != null)
                    find = Entry.FirstOrDefault(e => String.Compare(e.ID, id, true) == 0);
                return find;
            }
        }

		/// <summary>
		/// Indexer into Entry collection by index
		/// </summary>
		/// <param name="index">Index of requested Entry</param>
		/// <returns>The entry in the specified position</returns>
		public Entry this[int index] {
			get
			{
				Entry result = null;
                // An index past the end gives null instead of throwing, but a negative index still
                // throws from the array.
                if (Entry != null && Entry.Length > index)
                    result = Entry[index];
				return result;
			}
		}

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
	}
}
