using Mediachase.Data.Provider.Internal;
using System;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// Items are keyed by Name with case ignored, so "Price" and "PRICE" find the same entry. Only
	/// code in this assembly can add items.
	/// </summary>
	public class MetaTypeCollection : IndexedCollectionBase<MetaType>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaTypeCollection"/> class.
		/// </summary>
		internal MetaTypeCollection()
            : base(item => item.Name, StringComparer.OrdinalIgnoreCase)
		{
		}

		/// <summary>
		/// Adds the specified new item.
		/// </summary>
		/// <param name="newItem">The new item.</param>
		internal void Add(MetaType newItem)
		{
			AddItem(newItem);
		}

		/// <summary>
        /// Gets a value indicating whether this instance is read only.
		/// </summary>
		/// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
		public virtual bool IsReadOnly
		{
			get { return true; }
		}
	}
}
