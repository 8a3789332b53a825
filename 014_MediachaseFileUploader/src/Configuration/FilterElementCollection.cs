/*
 * Holds the filter rules of the uploader configuration, keyed by each FilterElement's combined Key
 * and compared case-insensitively. Reading the configuration creates entries through
 * CreateNewElement, and the public members wrap the base collection's Base* methods.
 */
using System;
using System.Configuration;

namespace Mediachase.FileUploader.Configuration
{
	/// <summary>
	/// Summary description for FilterElementCollection.
	/// </summary>
	[ConfigurationCollection(typeof(FilterElement))]
	public class FilterElementCollection: ConfigurationElementCollection
	{
		private static readonly ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();

		public FilterElementCollection() : base(StringComparer.OrdinalIgnoreCase)
		{
		}

		public void Add(FilterElement FilterItem)
		{
			base.BaseAdd(FilterItem);
		}

		public void Clear()
		{
			base.BaseClear();
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new FilterElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((FilterElement)element).Key;
		}

		public int IndexOf(FilterElement FilterItem)
		{
			return base.BaseIndexOf(FilterItem);
		}

		/// <summary>
		/// Takes the combined key, not a path alone: removing the Allow rule for "/upload" needs
		/// "Allow|/upload", in any letter case.
		/// </summary>
		public void Remove(string Name)
		{
			base.BaseRemove(Name);
		}

		public void Remove(FilterElement FilterItem)
		{
			base.BaseRemove(FilterItem.Key);
		}

		public void RemoveAt(int Index)
		{
			base.BaseRemoveAt(Index);
		}

		public FilterElement this[int Index]
		{
			get
			{
				return (FilterElement)base.BaseGet(Index);
			}
			set
			{
				// An existing entry is removed before inserting, so the new element replaces it at
				// that index.
				if (base.BaseGet(Index) != null)
				{
					base.BaseRemoveAt(Index);
				}
				base.BaseAdd(Index, value);
			}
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
