using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using sw = System.Web;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Represents collection of <see cref="FilterExpressionNode"/> objects.
	/// </summary>
	[Serializable]
	public class FilterExpressionNodeCollection : Collection<FilterExpressionNode>, sw.UI.IHierarchicalEnumerable
	{
		/// <summary>
		/// The parent node.
		/// </summary>
		private FilterExpressionNode _parentNode;
		/// <summary>
		/// Gets the node that is the parent of this collection.
		/// </summary>
		[XmlIgnore]
		protected FilterExpressionNode InnerParentNode
		{
			get { return this._parentNode; }
			private set { this._parentNode = value; }
		}

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="FilterExpressionNodeCollection" /> class.
		/// </summary>
		public FilterExpressionNodeCollection()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FilterExpressionNodeCollection"/> class containing
		/// <see cref="FilterExpressionNode"/> elements copied from the specified <see cref="FilterExpressionNode"/> array.
		/// </summary>
		/// <param name="childNodes">The <see cref="FilterExpressionNode"/> array whose elements are to be added.</param>
		public FilterExpressionNodeCollection(params FilterExpressionNode[] childNodes)
		{
			// A call with no arguments picks the parameterless constructor, so this overload
			// always receives an array. Nodes added here get no parent until AssignInnerParentNode
			// runs.
			if (childNodes == null)
			{
				throw new ArgumentNullException("childNodes");
			}

			this.AddRange(childNodes);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FilterExpressionNodeCollection"/> class containing
		/// <see cref="FilterExpressionNode"/> elements copied from the specified <see cref="FilterExpressionNodeCollection"/>.
		/// </summary>
		/// <param name="childNodes">The <see cref="FilterExpressionNodeCollection"/> whose elements are to be added.</param>
		public FilterExpressionNodeCollection(FilterExpressionNodeCollection childNodes)
		{
			if (childNodes == null)
			{
				throw new ArgumentNullException("childNodes");
			}

			this.AddRange(childNodes);
		} 
		#endregion

		#region AddRange
		/// <summary>
		/// Copies the <see cref="FilterExpressionNode"/> elements of an array to the end of the collection.
		/// </summary>
		/// <param name="childNodes">The <see cref="FilterExpressionNode"/> array whose elements are to be added.</param>
		public virtual void AddRange(params FilterExpressionNode[] childNodes)
		{
			if (childNodes == null)
			{
				throw new ArgumentNullException("childNodes");
			}

			foreach (FilterExpressionNode node in childNodes)
			{
				this.Add(node);
			}
		}

		/// <summary>
		/// Copies the <see cref="FilterExpressionNode"/> elements of an <see cref="FilterExpressionNodeCollection"/> to the end of the collection.
		/// </summary>
		/// <param name="childNodes">The <see cref="FilterExpressionNodeCollection"/> whose elements are to be added.</param>
		public virtual void AddRange(FilterExpressionNodeCollection childNodes)
		{
			if (childNodes == null)
			{
				throw new ArgumentNullException("childNodes");
			}

			foreach (FilterExpressionNode node in childNodes)
			{
				this.Add(node);
			}
		} 
		#endregion

		/// <summary>
		/// Finds <see cref="FilterExpressionNode"/> node of the filter expression by key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public FilterExpressionNode Find(string key)
		{
			return this.Find(key, true);
		}
		/// <summary>
		/// Finds <see cref="FilterExpressionNode"/> node of the filter expression by key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="deep">if set to <c>true</c> search in deep.</param>
		/// <returns></returns>
		public FilterExpressionNode Find(string key, bool deep)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}

			// Depth-first search in collection order. The first node whose key matches by ordinal
			// string equality wins, so a duplicate key deeper in the tree or later in the list is
			// never returned.
			foreach (FilterExpressionNode node in this)
			{
				if (node.Key == key)
				{
					return node;
				}
				else if (deep && node.HasChildNodes)
				{
					// The nested call always searches in depth, so whole subtrees below this level
					// are searched too.
					FilterExpressionNode resultNode = node.ChildNodes.Find(key);

					if (resultNode != null)
					{
						return resultNode;
					}
				}
			}

			// Null means no node in this collection, or in its subtrees when searching in depth,
			// has the key.
			return null;
		}

		#region InnerParentNode
		/// <summary>
		/// Used to assign the child nodes their parent.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		internal void AssignInnerParentNode(FilterExpressionNode parentNode)
		{
			// The parent must be stored before the loop, because the loop reads it back. Later
			// inserts and replacements also link items through it.
			this.InnerParentNode = parentNode;

			// Nodes added before a parent existed are linked here.
			foreach (FilterExpressionNode node in this)
			{
				node.ParentNode = this.InnerParentNode;
			}
		}
		#endregion

		#region InsertItem
		/// <summary>
		/// Inserts an element into the <see cref="FilterExpressionNodeCollection"/> at the specified
		/// index.
		/// </summary>
		///
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less than zero.-or- 
		/// <paramref name="index"/> is greater than see cref="Collection&lt;T&gt;.Count"/>. </exception>
		protected override void InsertItem(int index, FilterExpressionNode item)
		{
			// With no parent assigned, the item keeps whatever ParentNode it already had.
			if (this.InnerParentNode != null)
			{
				item.ParentNode = this.InnerParentNode;
			}

			base.InsertItem(index, item);
		} 
		#endregion

		#region RemoveItem
		/// <summary>
		/// Removes an element from the <see cref="FilterExpressionNodeCollection"/> at the
		/// specified index.
		/// </summary>
		///
		/// <param name="index">The zero-based index of the element to remove.</param>
		///
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less than zero.-or- 
		/// <paramref name="index"/> is greater than see cref="Collection&lt;T&gt;.Count"/>. </exception>
		protected override void RemoveItem(int index)
		{
			// The item is read before the base removal, because afterwards the index points to the
			// next item or is out of range.
			if (this.InnerParentNode != null)
			{
				this[index].ParentNode = null;
			}

			base.RemoveItem(index);
		} 
		#endregion

		#region SetItem
		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		///
		/// <param name="index">The zero-based index of the element to replace. </param>
		/// <param name="item">The new value for the element at the specified index. </param>
		///
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less than zero.-or- 
		/// <paramref name="index"/> is greater than see cref="Collection&lt;T&gt;.Count"/>. </exception>
		protected override void SetItem(int index, FilterExpressionNode item)
		{
			if (this.InnerParentNode != null)
			{
				item.ParentNode = this.InnerParentNode;
			}

			base.SetItem(index, item);
		} 
		#endregion

		#region ClearItems
		/// <summary>
		/// Removes all elements from the <see cref="FilterExpressionNodeCollection" />.
		/// </summary>
		protected override void ClearItems()
		{
			if (this.InnerParentNode != null)
			{
				// Parents are unlinked before the base clear, because nothing is left to enumerate
				// once it runs.
				foreach (FilterExpressionNode node in this)
				{
					node.ParentNode = null;
				}
			}

			base.ClearItems();
		} 
		#endregion

		#region IHierarchicalEnumerable Members
		/// <summary>
		/// Returns the <see cref="T:System.Web.UI.IHierarchyData"/> object corresponding to the specified <see cref="T:System.Web.UI.IHierarchyData"/>.
		/// </summary>
		/// <param name="enumeratedItem">An item within the collection that is in turn is a collection.</param>
		/// <returns></returns>
		public virtual System.Web.UI.IHierarchyData GetHierarchyData(object enumeratedItem)
		{
			// Returns null for any item that does not implement IHierarchyData.
			return enumeratedItem as System.Web.UI.IHierarchyData;
		}
		#endregion
	}
}
