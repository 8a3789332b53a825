/*
 * Holds the content type entries of the uploader configuration, keyed by each element's Extension
 * and compared case-insensitively, so entries for ".JPG" and ".jpg" share one key. The
 * configuration system calls CreateNewElement while reading the file and GetElementKey to index
 * elements, and the public Add, Remove, IndexOf and indexer members wrap the base collection's
 * Base* methods.
 */
using System;
using System.Configuration;

namespace Mediachase.FileUploader.Configuration
{
	/// <summary>
	/// Summary description for ContentTypeElementCollection.
	/// </summary>
	[ConfigurationCollection(typeof(ContentTypeElement))]
	public class ContentTypeElementCollection : ConfigurationElementCollection
	{
		private static readonly ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();

		public ContentTypeElementCollection() : base(StringComparer.OrdinalIgnoreCase)
		{
		}

		public void Add(ContentTypeElement Item)
		{
			base.BaseAdd(Item);
		}

		public void Clear()
		{
			base.BaseClear();
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new ContentTypeElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((ContentTypeElement)element).Extension;
		}

		public int IndexOf(ContentTypeElement Item)
		{
			return base.BaseIndexOf(Item);
		}

		public void Remove(string Extension)
		{
			base.BaseRemove(Extension);
		}

		public void Remove(ContentTypeElement Item)
		{
			base.BaseRemove(Item.Extension);
		}

		public void RemoveAt(int index)
		{
			base.BaseRemoveAt(index);
		}

		public ContentTypeElement this[int Index]
		{
			get
			{
				return (ContentTypeElement)base.BaseGet(Index);
			}
			set
			{
				// Replacing at an index removes the current entry first, so the new element takes
				// its position instead of pushing the old one down.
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
