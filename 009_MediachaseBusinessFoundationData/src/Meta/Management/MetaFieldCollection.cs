using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Class that represents collection of meta-attributes
	/// </summary>
	[Serializable]
	public class MetaFieldCollection : CollectionBase, IChangeTracking
	{
		#region Fields

		/// <summary>
		/// The owner gets every added field through MetaField.MetaClass, and its table config is
		/// reset on each Add or Remove.
		/// </summary>
		MetaClass _owner;
		/// <summary>
		/// This is a lazy name-to-index cache. It is set to null on every change made through this
		/// class and rebuilt on the next name lookup.
		/// </summary>
		Dictionary<string, int> _PropertyNameIndex;
		bool _isChanged = false;

		#endregion

		#region Ctor
		/// <summary>
		/// With no owner, Add and Remove throw NullReferenceException when they call
		/// Owner.ResetTableConfig.
		/// </summary>
		internal MetaFieldCollection()
		{
		}

		internal MetaFieldCollection(MetaClass owner)
		{
			_owner = owner;
		}

		#endregion

		#region Properties
		private MetaClass Owner
		{
			get
			{
				return _owner;
			}
		}
		#endregion

		#region List operations
		/// <summary>
		/// Adds the specified MetaField to the collection.
		/// </summary>
		/// <param name="field">The MetaField to add.</param>
		public void Add(MetaField field)
		{
			List.Add(field);
			_PropertyNameIndex = null;
			// The owner's table config depends on the field set, so it is reset on every change.
			Owner.ResetTableConfig();
		}

		/// <summary>
		/// Removes the specified MetaField from collection.
		/// </summary>
		/// <param name="field">The MetaField to remove.</param>
		public void Remove(MetaField field)
		{
			List.Remove(field);
			_PropertyNameIndex = null;
			Owner.ResetTableConfig();
		}

		/// <summary>
		/// Removes the MetaField from collection with the specified name;
		/// </summary>
		/// <param name="name">The meta-field name.</param>
		public void Remove(string name)
		{
			int index = IndexOf(name);
			// An unknown name is ignored and nothing is reset.
			if (index != -1)
			{
				List.RemoveAt(index);
				_PropertyNameIndex = null;
				Owner.ResetTableConfig();
			}
		}

		/// <summary>
		/// Gets the <see cref="MetaField"/> at the specified index.
		/// </summary>
		public MetaField this[int index]
		{
			get { return (MetaField)List[index]; }
		}

		/// <summary>
		/// Gets the <see cref="MetaField"/> with the specified name.
		/// </summary>
		public MetaField this[string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index != -1)
					return this[index];
				// An unknown name returns null rather than throwing.
				return null;
			}
		}

		/// <summary>
		/// Returns the index of specified attribute.
		/// </summary>
		/// <param name="field"></param>
		/// <returns>Index of specified attribute</returns>
		public int IndexOf(MetaField field)
		{
			return List.IndexOf(field);
		}

		/// <summary>
		/// Returns the index of MeteField with specified name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>Index of MetaField with specified name</returns>
		public int IndexOf(string name)
		{
			if (_PropertyNameIndex == null)
			{
				Dictionary<string, int> hash = new Dictionary<string, int>(Count);
				for (int i = 0; i < Count; i++)
				{
					// With duplicate names, the last index wins, so a name lookup finds the later
					// field.
					hash[this[i].Name] = i;
				}
				_PropertyNameIndex = hash;
			}
			int index = 0;
			if (!_PropertyNameIndex.TryGetValue(name, out index))
				return -1;
			return index;
		}

		public bool Contains(string name)
		{
			return (IndexOf(name) != -1);
		}

		public bool Contains(MetaField field)
		{
			return List.Contains(field);
		}

		public MetaField[] GetByDataType(McDataType dataType)
		{
			List<MetaField> result = new List<MetaField>();
			foreach (MetaField attr in this)
			{
				if (attr.GetMetaType().McDataType == dataType)
					result.Add(attr);
			}
			return result.ToArray();
		}

		public MetaField[] GetByOriginalDataType(McDataType dataType)
		{
			List<MetaField> result = new List<MetaField>();
			foreach (MetaField attr in this)
			{
				if (attr.GetOriginalMetaType().McDataType == dataType)
					result.Add(attr);
			}
			return result.ToArray();
		}

		#endregion

		#region CollectionBase events
		/// <summary>
		/// Hooks from CollectionBase keep each field's MetaClass back-pointer in step with
		/// membership, and flag the collection as changed.
		/// </summary>
		protected override void OnInsertComplete(int index, Object value)
		{
			((MetaField)value).MetaClass = Owner;
			SetChanged();
		}

		protected override void OnSetComplete(int index, Object oldValue, Object newValue)
		{
			((MetaField)oldValue).MetaClass = null;
			((MetaField)newValue).MetaClass = Owner;
			SetChanged();
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			((MetaField)value).MetaClass = null;
			_PropertyNameIndex = null;
			SetChanged();
		}

		protected override void OnClear()
		{
			// OnClear runs before the items are removed, so the fields are detached while the list
			// still holds them.
			for (int i = 0; i < List.Count; i++)
			{
				((MetaField)List[i]).MetaClass = null;
			}
			_PropertyNameIndex = null;
			SetChanged();
		}
		#endregion

		#region IChangeTracking Members

		private void SetChanged()
		{
			_isChanged = true;
		}

		bool IChangeTracking.IsChanged
		{
			get
			{
				if (_isChanged)
					return true;
				return false;
			}
		}

		void IChangeTracking.AcceptChanges()
		{
			_isChanged = false;
		}

		#endregion
	}
}
