using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// Represents meta schema container.
	/// </summary>
	[XmlType(MetaModelConsts.CONTAINER_NODE)]
	public class SchemaContainer : SchemaElement
	{
		private SchemaElementCollection _childElements = null;
		/// <summary>
		/// MaxValue is the default when the attribute is missing, so unordered containers sort
		/// after those with explicit order ids.
		/// </summary>
		private int _addOrderId = Int32.MaxValue;
		private int _removeOrderId = Int32.MaxValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaContainer"/> class.
		/// </summary>
		public SchemaContainer()
		{
			// The collection is given this container as its owner, so child elements can reach
			// their parent.
			_childElements = new SchemaElementCollection(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaContainer"/> class.
		/// </summary>
		/// <param name="name">Name of the element.</param>
		/// <param name="path">The path.</param>
		/// <param name="key">The key.</param>
		public SchemaContainer(string name, string path, string key)
			: base(name, path, key)
		{
			_childElements = new SchemaElementCollection(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaContainer"/> class.
		/// </summary>
		/// <param name="name">Unique name (UI ID).</param>
		/// <param name="friendlyName">User friendly name of the element.</param>
		/// <param name="pluralName">Plural form of user friendly name of the element.</param>
		/// <param name="path">The path.</param>
		/// <param name="key">The key.</param>
		/// <param name="datatype">The datatype.</param>
		/// <param name="handlerType">Type of the handler.</param>
		public SchemaContainer(string name, string friendlyName, string pluralName, string path, string key, SchemaElementDataType datatype, string handlerType)
			: base(name, friendlyName, pluralName, path, key, datatype, handlerType)
		{
			_childElements = new SchemaElementCollection(this);
		}

		#region Properties
		#region ChildElements
		/// <summary>
		/// Gets the child elements.
		/// </summary>
		/// <value>The child elements.</value>
		[XmlElement(typeof(SchemaElement), ElementName = MetaModelConsts.ELEMENT_NODE)]
		[XmlElement(typeof(SchemaContainer), ElementName = MetaModelConsts.CONTAINER_NODE)]
		public SchemaElementCollection ChildElements
		{
			get { return _childElements; }
		}

		/// <summary>
		/// Gets the <see cref="Mediachase.BusinessFoundation.Data.Meta.Schema.SchemaElement"/> at the specified index.
		/// </summary>
		/// <value></value>
		public SchemaElement this[int index]
		{
			get
			{
				return ChildElements[index];
			}
		}

		/// <summary>
		/// Gets the <see cref="SchemaElement"/> with the specified name.
		/// </summary>
		/// <value></value>
		public SchemaElement this[string name]
		{
			get
			{
				foreach (SchemaElement element in ChildElements)
				{
					// Matches only direct children by Id; use SchemaDocument.FindElement for a
					// deep search.
					if (name == element.Id)
						return element;
				}
				return null;
			}
		}
		#endregion ChildElements

		#region AddOrderId
		/// <summary>
		/// Gets or sets the add order id.
		/// </summary>
		/// <value>The add order id.</value>
		[XmlAttribute(ModelTreeConsts.ADD_ORDER_ID)]
		public int AddOrderId
		{
			get { return _addOrderId; }
			set { _addOrderId = value; }
		}
		#endregion AddOrderId
		#region RemoveOrderId
		/// <summary>
		/// Gets or sets the remove order id.
		/// </summary>
		/// <value>The remove order id.</value>
		[XmlAttribute(ModelTreeConsts.REMOVE_ORDER_ID)]
		public int RemoveOrderId
		{
			get { return _removeOrderId; }
			set { _removeOrderId = value; }
		}
		#endregion RemoveOrderId
		#endregion Properties
	}
}
