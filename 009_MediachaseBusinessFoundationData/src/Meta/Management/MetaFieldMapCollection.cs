/*
 * Keeps an ordered list of MetaFieldMap entries that can be found by position, by instance or by
 * the entry's Name. It also defines a simple pair type and list for mapping a source MetaField to
 * a destination MetaField. Name lookups go through a dictionary from name to position that is
 * built only when needed. Every path here that changes the list drops that dictionary, so the next
 * name lookup rebuilds it from the current order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[System.SerializableAttribute()]
	public class MetaFieldMapCollection : CollectionBase
	{
		/// <summary>
		/// Cache from name to position; null means it must be rebuilt by IndexOf(String) before
		/// use.
		/// </summary>
		private Dictionary<String, int> _PropertyNameIndex;

		public MetaFieldMapCollection()
			: base()
		{
		}

		#region Method: Add, Remove
		public void
		Add(MetaFieldMap metaFieldMap)
		{
			this.List.Add(metaFieldMap);
			_PropertyNameIndex = null;
		}

		public void
		Remove(MetaFieldMap metaFieldMap)
		{
			this.List.Remove(metaFieldMap);
			_PropertyNameIndex = null;
		}

		public void
		Remove(String name)
		{
			int nIndex = IndexOf(name);
			if (nIndex != -1)
			{
				this.List.RemoveAt(nIndex);
				_PropertyNameIndex = null;
			}
		}

		/// <summary>
		/// Runs after any removal through the underlying list, including RemoveAt, so cached
		/// positions of later entries never survive a shift.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			_PropertyNameIndex = null;
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			_PropertyNameIndex = null;
		}
		#endregion

		#region Indexer
		public MetaFieldMap
		this[Int32 index]
		{
			get
			{
				return (MetaFieldMap)this.List[index];
			}
		}

		/// <summary>
		/// Returns null rather than throwing when no entry has the name.
		/// </summary>
		public MetaFieldMap
		this[String name]
		{
			get
			{
				int nIndex = IndexOf(name);
				if (nIndex != -1)
					return this[nIndex];
				else
					return null;
			}
		}
		#endregion

		#region Method: IndexOf, Contains
		public int
		IndexOf(MetaFieldMap metaFieldMap)
		{
			return this.List.IndexOf(metaFieldMap);
		}

		/// <summary>
		/// Optimized.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public int
		IndexOf(String name)
		{
			// Rebuilds from scratch. With entries A and B the cache becomes {A:0, B:1}; after A is
			// removed it is dropped and the next call yields {B:0}. Two entries with the same Name
			// make Dictionary.Add throw while building.
			if (_PropertyNameIndex == null)
			{
				_PropertyNameIndex = new Dictionary<string, int>(this.Count);
				for (int i = 0; i < this.Count; i++)
					_PropertyNameIndex.Add(this[i].Name, i);
			}

			if (_PropertyNameIndex.ContainsKey(name))
				return _PropertyNameIndex[name];
			else
				return -1;
		}

		public bool
		Contains(String name)
		{
			return !(IndexOf(name) == -1);
		}

		public bool
		Contains(MetaFieldMap metaFieldMap)
		{
			return this.List.Contains(metaFieldMap);
		}
		#endregion
	}

	[Serializable]
	public class MetaFieldMapElement
	{
		private MetaField _srcMetaField = null;
		private MetaField _destMetaField = null;

		public MetaFieldMapElement()
		{ }

		public MetaFieldMapElement(MetaField srcMetaField, MetaField destMetaField)
		{
			SourceMetaField = srcMetaField;
			DestanationMetaField = destMetaField;
		}

		#region [properties]
		public MetaField SourceMetaField
		{
			get { return _srcMetaField; }
			set { _srcMetaField = value; }
		}

		public MetaField DestanationMetaField
		{
			get { return _destMetaField; }
			set { _destMetaField = value; }
		}

		#endregion
	}

	[Serializable]
	public class MetaFieldMapElementCollection : Collection<MetaFieldMapElement>
	{
		public MetaFieldMapElementCollection()
		{ }
	}
}
