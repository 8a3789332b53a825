using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Represents a collection of <see cref="FilterElement"/> objects; the elements are joined with AND.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(FilterElement))]
	[XmlInclude(typeof(OrBlockFilterElement))]
	[XmlInclude(typeof(AndBlockFilterElement))]
	[XmlInclude(typeof(IntervalFilterElement))]
	public class FilterElementCollection : Collection<FilterElement>
	{
		public FilterElementCollection() { }

		public FilterElementCollection(params FilterElement[] items)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			AddRange(items);
		}

		public void AddRange(FilterElement[] items)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			foreach (FilterElement item in items)
				this.Add(item);
		}

		public void AddRange(FilterElementCollection items)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			foreach (FilterElement item in items)
				this.Add(item);
		}

		/// <summary>
		/// Finds the element with the specified uid here or in the child elements, depth first.
		/// Returns null if there is none.
		/// </summary>
		public FilterElement Find(Guid uid)
		{
			foreach (FilterElement item in this)
			{
				if (item.Uid == uid)
					return item;

				if (item.HasChildElements)
				{
					FilterElement result = item.ChildElements.Find(uid);
					if (result != null)
						return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes the element with the specified uid from this collection.
		/// </summary>
		public bool Remove(Guid uid)
		{
			return Remove(uid, false);
		}

		/// <summary>
		/// Removes the element with the specified uid; with <paramref name="deep"/> the child
		/// elements are searched too. Returns true if an element was removed.
		/// </summary>
		public bool Remove(Guid uid, bool deep)
		{
			for (int index = 0; index < this.Count; index++)
			{
				if (this[index].Uid == uid)
				{
					this.RemoveAt(index);
					return true;
				}
			}

			if (deep)
			{
				foreach (FilterElement item in this)
				{
					if (item.HasChildElements && item.ChildElements.Remove(uid, true))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the elements whose source is the specified one, here and in the child elements.
		/// The result is a copy, so the collection can be changed while it is enumerated.
		/// </summary>
		public FilterElement[] GetListBySource(string source)
		{
			List<FilterElement> list = new List<FilterElement>();
			FillListBySource(source, list);
			return list.ToArray();
		}

		private void FillListBySource(string source, List<FilterElement> list)
		{
			foreach (FilterElement item in this)
			{
				if (item.Source == source)
					list.Add(item);
				if (item.HasChildElements)
					item.ChildElements.FillListBySource(source, list);
			}
		}

		/// <summary>
		/// Returns a new array, so changing the array does not change the collection.
		/// </summary>
		public FilterElement[] ToArray()
		{
			FilterElement[] arrayItems = new FilterElement[this.Count];
			this.CopyTo(arrayItems, 0);
			return arrayItems;
		}
	}
}
