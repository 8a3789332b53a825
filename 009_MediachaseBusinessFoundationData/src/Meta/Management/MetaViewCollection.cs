using System;
using System.Collections;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Views addressed by index or by Name. The name index is built lazily and is dropped on every
	/// add or remove.
	/// </summary>
	[Serializable()]
	public class MetaViewCollection : CollectionBase
	{
		private Dictionary<string, int> _PropertyNameIndex;

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaViewCollection"></see> class.
		/// </summary>
		public MetaViewCollection()
		{
		}
		#endregion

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

		#region Public Methods
		/// <summary>
		/// Adds the specified meta field.
		/// </summary>
		/// <param name="Item">The item.</param>
		public void Add(MetaView Item)
		{
			List.Add(Item);
			_PropertyNameIndex = null;
		}

		/// <summary>
		/// Removes the specified item.
		/// </summary>
		/// <param name="Item">The item.</param>
		public void Remove(MetaView Item)
		{
			List.Remove(Item);
			_PropertyNameIndex = null;
		}

		/// <summary>
		/// Removes the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		public void Remove(string name)
		{
			int index = IndexOf(name);
			if (index != -1)
			{
				List.RemoveAt(index);
				_PropertyNameIndex = null;
			}
		}

		/// <summary>
		/// Indexes the of.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public int IndexOf(string name)
		{
			if (_PropertyNameIndex == null)
			{
				// This is rebuilt from the list. Two views with the same Name make Dictionary.Add
				// throw, and the index does not follow a Name changed after it was built.
				_PropertyNameIndex = new Dictionary<string, int>(Count);
				for (int i = 0; i < Count; i++)
				{
					_PropertyNameIndex.Add(this[i].Name, i);
				}
			}

			if (_PropertyNameIndex.ContainsKey(name))
				return _PropertyNameIndex[name];
			else
				return -1;
		}

		/// <summary>
		/// Gets the <see cref="MetaView"></see> with the specified name.
		/// </summary>
		/// <value></value>
		public MetaView this[string name]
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
		/// Gets the <see cref="MetaView"></see> at the specified index.
		/// </summary>
		/// <value></value>
		public MetaView this[int index]
		{
			get
			{
				return (MetaView)List[index];
			}
		}

		/// <summary>
		/// Returns the index of a <see cref="MetaView"></see> object in the collection.
		/// </summary>
		/// <param name="Item"></param>
		/// <returns></returns>
		public int IndexOf(MetaView Item)
		{
			return List.IndexOf(Item);
		}

		/// <summary>
		/// Checks to see if a <see cref="MetaView"></see> object is in the collection.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public bool Contains(string name)
		{
			return !(IndexOf(name) == -1);
		}

		/// <summary>
		/// Contains the specified item.
		/// </summary>
		/// <param name="Item">The item.</param>
		/// <returns></returns>
		public bool Contains(MetaView Item)
		{
			return List.Contains(Item);
		}

		/// <summary>
		/// Gets the <see cref="GetByMetaClass"></see> with the specified meta class.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns></returns>
		public MetaView[] GetByMetaClass(string metaClassName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");


			// An unknown class name depends on what the MetaClasses indexer returns; a null from
			// it throws ArgumentNullException below.
			return GetByMetaClass(DataContext.Current.MetaModel.MetaClasses[metaClassName]);
		}

		/// <summary>
		/// Gets the <see cref="GetByMetaClass"></see> with the specified meta class.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <returns></returns>
		public MetaView[] GetByMetaClass(MetaClass metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			List<MetaView> retVal = new List<MetaView>();

			foreach (MetaView eachValue in this)
			{
				// Classes are compared by reference, so each view's lazily named class has to
				// resolve to the same instance held by the model.
				if (eachValue.MetaClass == metaClass)
					retVal.Add(eachValue);
			}

			return retVal.ToArray();
		}
		#endregion
	}
}
