using System;
using System.Collections;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Field types addressed by index or by Name. The name index is built lazily and is dropped on
	/// every add or remove.
	/// </summary>
	[Serializable()]
	public class MetaFieldTypeCollection : CollectionBase
	{
		private Dictionary<string, int> _PropertyNameIndex;

		#region Public Methods
		/// <summary>
		/// Adds the specified meta field type.
		/// </summary>
		/// <param name="Item">The item.</param>
		public void Add(MetaFieldType Item)
		{
			List.Add(Item);
			_PropertyNameIndex = null;
		}

		/// <summary>
		/// Removes the specified item.
		/// </summary>
		/// <param name="Item">The item.</param>
		public void Remove(MetaFieldType Item)
		{
			List.Remove(Item);
			_PropertyNameIndex = null;
		}

		/// <summary>
		/// Index of the type with the specified name, or -1.
		/// </summary>
		/// <param name="name">The name.</param>
		public int IndexOf(string name)
		{
			if (_PropertyNameIndex == null)
			{
				_PropertyNameIndex = new Dictionary<string, int>(Count);
				for (int i = 0; i < Count; i++)
				{
					_PropertyNameIndex[this[i].Name] = i;
				}
			}

			int index;
			if (_PropertyNameIndex.TryGetValue(name, out index))
				return index;
			return -1;
		}

		/// <summary>
		/// Gets the <see cref="MetaFieldType"/> with the specified name, or null.
		/// </summary>
		public MetaFieldType this[string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index != -1)
					return this[index];

				return null;
			}
		}

		/// <summary>
		/// Gets the <see cref="MetaFieldType"/> at the specified index.
		/// </summary>
		public MetaFieldType this[int index]
		{
			get
			{
				return (MetaFieldType)List[index];
			}
		}
		#endregion
	}
}
