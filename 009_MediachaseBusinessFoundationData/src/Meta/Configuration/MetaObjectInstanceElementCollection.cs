/*
 * Holds the list of meta class to type entries, keyed by each entry's MetaClass value. Keys are
 * compared with OrdinalIgnoreCase, so "Contact" and "contact" are the same key. The configuration
 * system creates entries through CreateNewElement while loading and locates them through
 * GetElementKey. Entries can be removed by key, by element or by index.
 */
using System;
using System.Configuration;
namespace Mediachase.BusinessFoundation.Data.Meta.Configuration
{
	[ConfigurationCollection(typeof(MetaObjectInstanceElement))]
	public class MetaObjectInstanceElementCollection : ConfigurationElementCollection
	{
		/// <summary>
		/// An empty property collection, because the collection element has no attributes of its
		/// own beyond its child entries.
		/// </summary>
		private static ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();
		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				return MetaObjectInstanceElementCollection._properties;
			}
		}
		public MetaObjectInstanceElement this[int Index]
		{
			get
			{
				return (MetaObjectInstanceElement)base.BaseGet(Index);
			}
			// Replaces the entry at Index: the old entry is removed first, then value is inserted
			// at that same position.
			set
			{
				if (base.BaseGet(Index) != null)
				{
					base.BaseRemoveAt(Index);
				}
				base.BaseAdd(Index, value);
			}
		}
		public MetaObjectInstanceElementCollection() : base(StringComparer.OrdinalIgnoreCase)
		{
		}
		public void Add(MetaObjectInstanceElement Item)
		{
			base.BaseAdd(Item);
		}
		public void Clear()
		{
			this.BaseClear();
		}
		protected override ConfigurationElement CreateNewElement()
		{
			return new MetaObjectInstanceElement();
		}
		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((MetaObjectInstanceElement)element).MetaClass;
		}
		public int IndexOf(MetaObjectInstanceElement Item)
		{
			return base.BaseIndexOf(Item);
		}
		public void Remove(string MetaClassName)
		{
			base.BaseRemove(MetaClassName);
		}
		public void Remove(MetaObjectInstanceElement Item)
		{
			this.BaseRemove(Item.MetaClass);
		}
		public void RemoveAt(int index)
		{
			base.BaseRemoveAt(index);
		}
	}
}
