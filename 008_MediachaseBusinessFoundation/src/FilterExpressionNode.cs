using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Represents a filter expression node.
	/// </summary>
	[Serializable()]
	public class FilterExpressionNode : ICloneable, IHierarchyData
	{
		#region Const
		/// <summary>
		/// Reported as the IHierarchyData type string, so every node in a tree shows the same type
		/// to hierarchical controls.
		/// </summary>
		private static readonly string filterExpressionNodeType = typeof(FilterExpressionNode).Name;
		public static readonly string filterExpressionChildEnableKey = "filterExpressionChildEnableKey";
		#endregion

		#region Var
		private NameValueCollection _attributes = null;
		private FilterExpressionNodeCollection _childNodes = null;
		private string _description = null;
		private string _key = null;
		private FilterExpressionNode _parentNode = null;
		private bool _readonly = false;
		private string _name = null;
		private ConditionElement _condition = null;
		private object _value = null;
		private FilterExpressionNodeType _nodeType = FilterExpressionNodeType.Element;
		MethodElement _method = null;
		#endregion

		#region Constructors
		/// <summary>
		/// A new GUID string is used as the key, so parameterless nodes never fail the null-key
		/// check and get distinct keys.
		/// </summary>
		public FilterExpressionNode()
			: this(System.Guid.NewGuid().ToString(), null, null, null, null)
		{
		}

		public FilterExpressionNode(string key)
			: this(key, null, null, null, null)
		{
		}

		public FilterExpressionNode(string key, string name)
			: this(key, name, null, null, null)
		{
		}

		/// <summary>
		/// Every overload here ends in the full constructor with NodeType Element, so these nodes
		/// get no child collection.
		/// </summary>
		public FilterExpressionNode(string key, string name, ConditionElement condition, object value)
			: this(key, name, condition, value, null, null)
		{
		}

		public FilterExpressionNode(string key, string name, ConditionElement condition, object value, string description)
			: this(key, name, condition, value, description, null)
		{
		}

		public FilterExpressionNode(string key, string name, ConditionElement condition, object value, string description, NameValueCollection attributes)
			: this(FilterExpressionNodeType.Element, key, name, condition, value, description, attributes)
		{
		}

		public FilterExpressionNode(FilterExpressionNodeType nodeType, string key)
			: this(nodeType, key, string.Empty, null, null, string.Empty, null)
		{
		}

		/// <summary>
		/// Fields are assigned directly, skipping the readonly checks in the setters, and the key
		/// check comes last.
		/// </summary>
		public FilterExpressionNode(FilterExpressionNodeType nodeType, string key, string name, ConditionElement condition, object value, string description, NameValueCollection attributes)
		{
			_nodeType = nodeType;
			_name = name;
			_condition = condition;
			_value = value;
			_description = description;
			_attributes = attributes;
			_key = key; //We need to assign key to node here

			// Only non-element nodes get a child collection; the ChildNodes setter throws for
			// elements, and element nodes keep ChildNodes null.
			if (NodeType != FilterExpressionNodeType.Element)
				ChildNodes = new FilterExpressionNodeCollection();

			// Throws only after the other fields are set, but the exception means the instance is
			// never returned.
			if (_key == null)
				throw new ArgumentNullException("key");
		}
		#endregion

		#region Attributes
		/// <summary>
		/// Gets or sets the dictionary of name/value pairs (attributes) of the current node.
		/// </summary>
		/// <returns>A <see cref="T:System.Collections.Specialized.NameValueCollection"/> containing all the name/value pairs for attributes of the current node.</returns>
		public NameValueCollection Attributes
		{
			get
			{
				return _attributes;
			}
			set
			{
				if (_readonly)
					throw new InvalidOperationException("FilterExpressionNode is readonly.");

				_attributes = value;
			}
		}

		/// <summary>
		/// Gets or sets the method to use when getting filter value.
		/// </summary>
		/// <value>The method.</value>
		public MethodElement Method
		{
			get { return _method; }
			set { _method = value; }
		}

		/// <summary>
		/// Gets the child nodes of the current node.
		/// </summary>
		/// <returns>A <see cref="FilterExpressionNodeCollection"/> containing all the child nodes of the current node; otherwise, null for an element node.</returns>
		public virtual FilterExpressionNodeCollection ChildNodes
		{
			// Null for element nodes, so callers must check before adding children.
			get { return _childNodes; }
			set
			{
				// The element check runs before the readonly check, so an element node reports
				// being an element even when readonly.
				if (NodeType == FilterExpressionNodeType.Element)
					throw new InvalidOperationException("FilterExpressionNode is element.");

				if (ReadOnly)
					throw new InvalidOperationException("FilterExpressionNode is readonly.");

				// The old collection is detached from this parent before the new one is attached,
				// so its children stop reporting this node as their parent.
				if (_childNodes != null)
					_childNodes.AssignInnerParentNode(null);

				_childNodes = value;

				if (_childNodes != null)
					_childNodes.AssignInnerParentNode(this);

			}
		}

		/// <summary>
		/// Gets or sets the Description.
		/// </summary>
		/// <value>The Description.</value>
		public virtual string Description
		{
			set
			{
				if (_readonly)
					throw new InvalidOperationException("FilterExpressionNode is readonly.");

				_description = value;
			}
			get { return _description; }

		}

		/// <summary>
		/// Gets a value indicating whether the current node has any child nodes.
		/// </summary>
		/// <returns>true if the current node has child nodes; otherwise, false.</returns>
		public virtual bool HasChildNodes
		{
			get
			{
				// Null for element nodes, which counts as having no children.
				IList childs = ChildNodes;
				return childs != null && childs.Count > 0;
			}
		}

		/// <summary>
		/// Gets or sets the attribute with the specified key.
		/// </summary>
		/// <returns>The attribute with the specified key. If the attribute does not exist, this property returns null.</returns>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public virtual string this[string key]
		{
			get
			{
				string item = null;
				// Reading a missing key or reading with no attribute collection both give null; a
				// read never creates the collection.
				if (_attributes != null)
					item = Attributes[key];

				return item;
			}
			set
			{
				if (_readonly)
					throw new InvalidOperationException("FilterExpressionNode is readonly.");

				// The collection is created lazily on first write; the Attributes setter can also
				// replace it wholesale.
				if (_attributes == null)
					_attributes = new NameValueCollection();

				_attributes[key] = value;
			}
		}

		/// <summary>
		/// Gets the unique identifier of the filterElement.
		/// </summary>
		/// <value>The key.</value>
		public string Key
		{
			get { return _key; }
			// Not checked against null or ReadOnly, unlike the constructor, so a node can end up
			// with a null key.
			set { _key = value; }
		}

		/// <summary>
		/// Unique name used to identify condition element.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}


		/// <summary>
		/// Gets or sets the condition element.
		/// </summary>
		/// <value>The condition.</value>
		public ConditionElement Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Gets or Sets type of Node Element.
		/// </summary>
		/// <value>The type of the node.</value>
		public FilterExpressionNodeType NodeType
		{
			get { return _nodeType; }
			set { _nodeType = value; }
		}

		/// <summary>
		/// Gets the node immediately following this node.
		/// </summary>
		public virtual FilterExpressionNode NextSibling
		{
			get
			{
				IList siblings = SiblingNodes;
				if (siblings != null)
				{
					// IndexOf of -1 for a node missing from its parent's list falls through to
					// null, and so does the last child.
					int indx = siblings.IndexOf(this);
					if (indx >= 0 && indx < (siblings.Count - 1))
					{
						return (FilterExpressionNode)siblings[indx + 1];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the parent node of this node.
		/// </summary>
		public virtual FilterExpressionNode ParentNode
		{
			get { return _parentNode; }
			set
			{
				if (_readonly)
					throw new InvalidOperationException("FilterExpressionNode is readonly.");

				_parentNode = value;
			}
		}

		/// <summary>
		/// Gets the node immediately preceding this node.
		/// </summary>
		public virtual FilterExpressionNode PreviousSibling
		{
			get
			{
				IList siblings = SiblingNodes;
				if (siblings != null)
				{
					int indx = siblings.IndexOf(this);
					// Index 0 (first child) and -1 (not in the list) both give null.
					if (indx > 0 && indx <= (siblings.Count - 1))
					{
						return (FilterExpressionNode)siblings[indx - 1];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or Sets value indicating whether the node is readOnly.
		/// </summary>
		public bool ReadOnly
		{
			get { return _readonly; }
			set { _readonly = value; }
		}

		private FilterExpressionNodeCollection SiblingNodes
		{
			get
			{
				FilterExpressionNode pn = ParentNode;
				if (pn != null)
				{
					return pn.ChildNodes;
				}
				return null;
			}
		}
		#endregion

		#region Clone
		/// <summary>
		/// Gets the new copy of node.
		/// </summary>
		public virtual FilterExpressionNode Clone()
		{
			// Attributes are copied into a new collection so edits on the clone leave the source
			// untouched; Value and Condition are shared references.
			NameValueCollection newAttributes = null;
			if (_attributes != null)
				newAttributes = new NameValueCollection(this._attributes);
			// Children, parent, Method and ReadOnly are not copied: the clone is a detached single
			// node with an empty child collection if it is not an element.
			return new FilterExpressionNode(NodeType, Key, Name, Condition, Value, Description, newAttributes);
		}

		/// <summary>
		/// With cloneParentNodes, each ancestor is cloned and the cloned chain is linked upward;
		/// the returned node is still the cloned leaf, reachable to its copied root through
		/// ParentNode.
		/// </summary>
		public virtual FilterExpressionNode Clone(bool cloneParentNodes)
		{
			FilterExpressionNode child = this.Clone();
			if (cloneParentNodes)
			{
				FilterExpressionNode nextChild = child;
				FilterExpressionNode parent = ParentNode;
				while (parent != null)
				{
					FilterExpressionNode newParent = parent.Clone();
					// Parents are never element nodes, so the clone's ChildNodes is non-null here.
					newParent.ChildNodes.Add(nextChild);
					parent = parent.ParentNode;
					nextChild = newParent;
				}
			}
			return child;
		}
		#endregion
		#region ICloneable Members

		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion
		#region IHierarchyData Members

		IHierarchicalEnumerable IHierarchyData.GetChildren()
		{
			return ChildNodes;
		}

		IHierarchyData IHierarchyData.GetParent()
		{
			return ParentNode;
		}

		bool IHierarchyData.HasChildren
		{
			get { return HasChildNodes; }
		}

		object IHierarchyData.Item
		{
			get { return this; }
		}

		string IHierarchyData.Path
		{
			// The key serves as the hierarchy path, so controls identify nodes by key alone.
			get { return Key; }
		}

		string IHierarchyData.Type
		{
			get { return filterExpressionNodeType; }
		}

		#endregion
	}
}
