/*
 * Holds type entries keyed by name, matching keys case-insensitively, and exposes list-style add,
 * index, lookup and removal over the base collection.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Configuration
{
	using System;
	using System.Configuration;

	[ConfigurationCollection(typeof(TypeElement))]
	public class TypeElementCollection : ConfigurationElementCollection
	{
		static private ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();

		/// <summary>
		/// With this comparer, keys such as Order and ORDER count as the same entry.
		/// </summary>
		public TypeElementCollection() :
			base(StringComparer.OrdinalIgnoreCase)
		{

		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new TypeElement();
		}

		public void Add(TypeElement Item)
		{
			BaseAdd(Item);
		}

		public void Clear()
		{
			BaseClear();
		}

		public new TypeElement this[int Index]
		{
			get
			{
				return (TypeElement)BaseGet(Index);
			}
			// Replacing keeps the position: an existing entry at Index is removed first, then the
			// new one is inserted at that same index.
			set
			{
				if ( BaseGet(Index) != null )
				{
					BaseRemoveAt(Index);
				}
				BaseAdd(Index, value);
			}
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((TypeElement)element).Name;
		}

		public int IndexOf(TypeElement Item)
		{
			return BaseIndexOf(Item);
		}

		public void Remove(string MetaClassName)
		{
			BaseRemove(MetaClassName);

		}

		/// <summary>
		/// Removal goes by the element's Name key, so an entry whose name matches
		/// case-insensitively is removed.
		/// </summary>
		public void Remove(TypeElement Item)
		{
			BaseRemove(Item.Name);
		}

		public void RemoveAt(int index)
		{
			BaseRemoveAt(index);
		}
		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				return _properties;
			}
		}
	}
}
