using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Globalization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <summary>
    /// Server class for ValidatorsEditor Control
    /// </summary>
	[Serializable]
    public class Validator : IXmlSerializable, IChangeTracking
    {
        /// <summary>
        /// Set whenever TypeName is assigned, even to the same value; Params changes are not
        /// tracked.
        /// </summary>
        private bool _isChanged = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="Validator"/> class.
		/// </summary>
		public Validator()
		{
		}

		/// <summary>
        /// Initializes a new instance of the <see cref="Validator"/> class.
		/// </summary>
        /// <param name="typeName">The type.</param>
		public Validator(string typeName)
		{
			this.TypeName = typeName;
		}

		/// <summary>
        /// Initializes a new instance of the <see cref="Validator"/> class.
		/// </summary>
        /// <param name="type">The type.</param>
		public Validator(Type type)
		{
            // For example System.String gives "System.String, System.Private.CoreLib", the type
            // name and the short assembly name.
            this.TypeName = string.Format(CultureInfo.InvariantCulture, "{0}, {1}", type.ToString(), type.Assembly.GetName().Name);
		}

		private NameValueCollection _params = new NameValueCollection();

        private string _typeName = string.Empty;
        
        /// <summary>
        /// Gets or sets the condition type.
        /// </summary>
        /// <value>The type.</value>
        public string TypeName
        {
            set
            {
                this.SetChanged();
                _typeName = value;
            }
            get
            {
                return _typeName;
            }
        }

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
        [XmlIgnore]
		public NameValueCollection Params
		{
			get
			{
				return _params;
			}
		}

        #region IXmlSerializable Members

        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            bool isEmpty = reader.IsEmptyElement;

            this.TypeName = reader.GetAttribute("TypeName");

            // Expects one child element whose attributes are the parameters; for example <Params
            // a="1"/> adds a=1. Any other content layout is not read.
            if (!isEmpty)
            {
                reader.Read();
                if (reader.HasAttributes)
                {
                    while (reader.MoveToNextAttribute())
                    {
                        // Add appends, so reading into a validator that already has params merges
                        // values under the same key.
                        this.Params.Add(reader.Name, reader.Value);
                    }
                }
                reader.Read();
            }

            // The end element is read only for a non-empty element; the reader is never moved past
            // an empty one.
            if (!isEmpty)
                reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("TypeName", this.TypeName);
            writer.WriteStartElement("Params");
                foreach (string key in this.Params.Keys)
                {
					string value = this.Params[key];
                    // Each key is written as an XML attribute name, so keys must be valid XML
                    // names. A key with several values is written as one comma-joined value.
                    writer.WriteAttributeString(key, value);
                }
            writer.WriteEndElement();
        }

        #endregion

        #region IChangeTracking Members
        private void SetChanged()
        {
            _isChanged = true;
        }

        bool IChangeTracking.IsChanged
        {
            get { return _isChanged; }
        }

        void IChangeTracking.AcceptChanges()
        {
            _isChanged = false;
        }

        #endregion
    }


}
