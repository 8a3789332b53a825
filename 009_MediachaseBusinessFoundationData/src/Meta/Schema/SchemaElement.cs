using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
    /// <summary>
    /// Represents a xml schema element mapped to meta model object
    /// </summary>
    [XmlType("Element")]
    public class SchemaElement
    {
        /// <summary>
        /// Creates an instance of SchemaElement object.
        /// </summary>
        public SchemaElement()
        {
        }

        /// <summary>
        /// Creates an instance of SchemaElement object.
        /// </summary>
        /// <param name="id">Schema element id.</param>
        /// <param name="path">Meta model path.</param>
        /// <param name="key">Xml attribute used to build meta model object unique key.</param>
        public SchemaElement(string id, string path, string key)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            this.Id = id;

            // The friendly and plural names default to the id so that they are never empty for
            // elements built this way.
            this.FriendlyName = id;
            this.PluralName = id;

            this.Path = path;
            this.Key = key;
        }

        /// <summary>
        /// Creates an instance of SchemaElement object.
        /// </summary>
        /// <param name="id">Schema element id.</param>
        /// <param name="path">Meta model path.</param>
        /// <param name="datatype">Schema element data type.</param>
        public SchemaElement(string id, string path, SchemaElementDataType datatype)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            this.Id = id;

            this.FriendlyName = id;
            this.PluralName = id;

            this.Path = path;
            this.DataType = datatype;
        }

        /// <summary>
        /// Creates an instance of SchemaElement object.
        /// </summary>
        /// <param name="id">Schema element id.</param>
        /// <param name="path">Meta model path.</param>
        /// <param name="key">Xml attribute used to build meta model object unique key.</param>
        public SchemaElement(string id, string friendlyName, string pluralName, string path, string key, SchemaElementDataType datatype, string handlerType)
        {
            // Only id is required. The other arguments are stored as given, null included.
            if (id == null)
                throw new ArgumentNullException("id");

            this.Id = id;

            this.FriendlyName = friendlyName;
            this.PluralName = pluralName;

            this.Path = path;
            this.Key = key;
            this.DataType = datatype;

            this.HandlerTypeName = handlerType;
        }

        #region Properties
        /// <summary>
        /// Gets or sets parent SchemaContainer instance.
        /// </summary>
        [XmlIgnore]
        public SchemaContainer Parent
        {
            get;
            set;
        }

        private string _id = null;
        /// <summary>
        /// Gets or sets element id.
        /// </summary>
        [XmlAttribute("id")]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _fn = String.Empty;
        /// <summary>
        /// Gets or sets element friendly name.
        /// </summary>
        [XmlAttribute("friendlyName")]
        public string FriendlyName
        {
            get { return _fn; }
            set { _fn = value; }
        }

        private string _pluralName = String.Empty;
        /// <summary>
        /// Gets or sets element plural name.
        /// </summary>
        [XmlAttribute("pluralName")]
        public string PluralName
        {
            get { return _pluralName; }
            set { _pluralName = value; }
        }

        private string _path = null;
        /// <summary>
        /// Gets or sets element path.
        /// </summary>
        [XmlAttribute("path")]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        private string _key = null;
        /// <summary>
        /// Gets or sets element key.
        /// </summary>
        [XmlAttribute("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        private SchemaElementDataType _dt = SchemaElementDataType.Xml;
        /// <summary>
        /// Gets or sets element data type.
        /// </summary>
        [XmlAttribute("datatype")]
        public SchemaElementDataType DataType
        {
            get { return _dt; }
            set { _dt = value; }
        }

        private string _handlerType = null;
        /// <summary>
        /// Gets or sets element handler type.
        /// </summary>
        [XmlAttribute("handler")]
        public string HandlerTypeName
        {
            get { return _handlerType; }
            // Setting a new type name drops the cached handler, and the next read of Handler loads
            // the new type.
            set { _handlerType = value; _handler = null; }
        }

        [NonSerialized]
        [XmlIgnore]
        private ISchemaElementHandler _handler = null;
        /// <summary>
        /// Gets element handler instance.
        /// </summary>
        [XmlIgnore]
        public ISchemaElementHandler Handler
        {
            get
            {
                // The handler is created lazily with double-checked locking, so concurrent first
                // reads load it once. It stays null when no handler type name is set.
                if (_handler == null && !String.IsNullOrEmpty(HandlerTypeName))
                {
                    lock (this)
                    {
                        if (_handler == null)
                        {
                            _handler = AssemblyUtil.LoadObject<ISchemaElementHandler>(HandlerTypeName);
                        }
                    }
                }

                return _handler;
            }
        }

        /// <summary>
        /// Int32.MaxValue means no explicit precedence. The comparer then falls back to the
        /// handler's order id, and otherwise these commands sort last.
        /// </summary>
        private int _updateOrderId = Int32.MaxValue;
		/// <summary>
		/// Gets or sets update sync command precedence id.
		/// </summary>
		[XmlAttribute("updateOrderId")]
        public int UpdateOrderId
        {
			get { return _updateOrderId; }
			set { _updateOrderId = value; }
		}
        #endregion

        /// <summary>
        /// Returns schema element id
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return (Id != null) ? Id : base.ToString();
        }
    }

    /// <summary>
    /// Represents a collection of schema elements.
    /// </summary>
	[Serializable]
	public class SchemaElementCollection : System.Collections.ObjectModel.Collection<SchemaElement>
    {
        #region Constructors
        /// <summary>
        /// Creates an instance of SchemaElementCollection object.
        /// </summary>
        public SchemaElementCollection()
        {
        }

        /// <summary>
        /// Creates an instance of SchemaElementCollection object.
        /// </summary>
        /// <param name="owner">Schema elements owner.</param>
		public SchemaElementCollection(SchemaContainer owner)
        {
            this.Owner = owner;
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Gets or sets schema elements owner.
        /// </summary>
        [XmlIgnore]
		protected SchemaContainer Owner
        {
            get;
            set;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Parent links are cleared before the items go, because after base.ClearItems the elements
        /// can no longer be enumerated.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (SchemaElement element in this)
            {
                element.Parent = null;
            }
            base.ClearItems();
        }

        protected override void InsertItem(int index, SchemaElement item)
        {
            base.InsertItem(index, item);
            // Parent is set after the base insert, so the element is attached only if the insert
            // succeeded.
            item.Parent = this.Owner;
        }

        protected override void RemoveItem(int index)
        {
            // The item is captured before removal because the index no longer refers to it
            // afterwards.
            SchemaElement item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
        }

        protected override void SetItem(int index, SchemaElement item)
        {
            // The replaced item keeps its old Parent. Only the new item is attached to the owner.
            base.SetItem(index, item);
            item.Parent = this.Owner;
        }
        #endregion
    }

    /// <summary>
    /// Holds selected model elements as regex patterns built from their paths. Contains matches an
    /// element's path against every stored pattern.
    /// </summary>
    public class SelectedElementCollection
	{
		private List<string> _items = new List<string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedElementCollection"/> class.
		/// </summary>
		public SelectedElementCollection()
		{
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		protected List<string> Items
		{
			get 
			{
				return _items; 
			}
        }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is select all mode.
		/// </summary>
		/// <value><c>true</c> if this instance is select all mode; otherwise, <c>false</c>.</value>
		public bool IsSelectAllMode
		{
			get;
			set;
		}

		/// <summary>
		/// Adds the specified element.
		/// </summary>
		/// <param name="element">The element.</param>
		public void Add(MetaModelElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			string item = CreateMatchPatternFromElement(element);

			// Elements that yield the same pattern are stored once, so Add is idempotent and a
			// single Remove clears the selection.
			if (!Items.Contains(item))
			{
				Items.Add(item);
			}
		}

		private string CreateMatchPatternFromElement(MetaModelElement element)
		{
			// Turns the element path into a regex. Each "//" becomes "/[^/]+/", so exactly one
			// path segment of any name fits there, and each "*" becomes "\w+", one or more word
			// characters. Other regex metacharacters in the path are not escaped.
			return element.ToString().Replace("//", "/[^/]+/").Replace("*", @"\w+");
		}

		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="selectedElements">The selected elements.</param>
		public void AddRange(params MetaModelElement[] selectedElements)
		{
			if (selectedElements == null)
				throw new ArgumentNullException("selectedElements");

			foreach (MetaModelElement element in selectedElements)
			{
				Add(element);
			}
		}

		/// <summary>
		/// Removes the specified element.
		/// </summary>
		/// <param name="element">The element.</param>
		public void Remove(MetaModelElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			string item = CreateMatchPatternFromElement(element);
			// Removal compares the generated pattern text. It removes only a pattern made from an
			// element with the same ToString output and does not test regex overlap with other
			// entries.
			Items.Remove(item);
		}

		/// <summary>
		/// Removes the range.
		/// </summary>
		/// <param name="selectedElements">The selected elements.</param>
		public void RemoveRange(params MetaModelElement[] selectedElements)
		{
			if (selectedElements == null)
				throw new ArgumentNullException("selectedElements");

			foreach (MetaModelElement element in selectedElements)
			{
				Remove(element);
			}
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			Items.Clear();
		}

		/// <summary>
		/// Determines whether the collection contains element.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns><c>true</c> if collection contains element; otherwise, <c>false</c>.</returns>
		public bool Contains(MetaModelElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			// check mode
			if (IsSelectAllMode)
			{
				return true;
			}

			// try to match
			string str = element.ToString();
			foreach (string pattern in Items)
			{
				// RegexOptions.Compiled is passed for every pattern on every call.
				Match m = Regex.Match(str, pattern, RegexOptions.Compiled);
				// Only a match that starts at index 0 and covers the whole string counts. A
				// pattern that fits only part of the path does not select the element.
				if (m.Success && m.Index == 0 && m.Length == str.Length)
				{
					return true;
				}
			}

			return false;
		}
	}
}
