using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Contains the name parts for file names
	/// </summary>
	public class Selector
	{
		private Collection<String> _items = new Collection<string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="Selector"/> class.
		/// </summary>
		/// <param name="items">The items.</param>
		public Selector(params String[] items)
		{
			// Calling the constructor with no arguments yields an empty array, while an explicit
			// null yields null; both end as an empty collection.
			if (items != null)
				_items = new Collection<string>(items);
			else
				_items = new Collection<string>();
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		public Collection<String> Items
		{
			get
			{
				return _items;
			}
		}
	}
}
