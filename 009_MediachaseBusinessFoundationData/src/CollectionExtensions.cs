using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// AddRange for the collections of this assembly that derive from <see cref="Collection{T}"/>.
	/// </summary>
	public static class CollectionExtensions
	{
		/// <summary>
		/// Adds the items in order.
		/// </summary>
		public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
			if (items == null)
				throw new ArgumentNullException("items");

			foreach (T item in items)
				collection.Add(item);
		}
	}
}
