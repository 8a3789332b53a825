using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;
using Mediachase.BusinessFoundation.Data;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Summary description for FormControl.
	/// </summary>
	[System.Serializable]
	[XmlRoot(ElementName = "Control", Namespace = "TableLayout")]
	public class FormControl : IXmlSerializable
	{
		#region Void Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FormControl"/> class.
		/// </summary>
		public FormControl()
		{
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FormControl"/> class.
		/// </summary>
		/// <param name="controlType">Type of the control.</param>
		public FormControl(string controlType)
		{
			this._controlType = controlType;
		}
		#endregion

        #region Fields
        string _controlType;

		FormControlProperty _prop;
		List<FormItem> _items = new List<FormItem>();
		/// <summary>
		/// Holds the values behind Uid, Width, Columns, Source, CellPadding and ReadOnly, so all of
		/// them serialize through WriteXml's attribute loop.
		/// </summary>
		NameValueCollection _attributes = new NameValueCollection();
        #endregion Fields

        #region Xml Serialization Properties
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
			get
			{
				return _controlType;
			}
            set
            {
                _controlType = value;
            }
        }

		/// <summary>
		/// Gets or sets the uid.
		/// </summary>
		/// <value>The uid.</value>
		public string Uid
        {
			get
			{
				return Attributes["uid"];
            }
            set
            {
				Attributes["uid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public string Width
        {
			get
			{
				return Attributes["width"];
			}
            set
            {
	            Attributes["width"] = value;
            }
        }

		/// <summary>
		/// Gets or sets the columns.
		/// </summary>
		/// <value>The columns.</value>
		public string Columns
        {
			get
			{
				return Attributes["columns"];
            }
            set
            {
				Attributes["columns"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the source.
		/// </summary>
		/// <value>The source.</value>
		public string Source
        {
			get
			{
				return Attributes["source"];
            }
            set
            {
				Attributes["source"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the cell padding.
		/// </summary>
		/// <value>The cell padding.</value>
		public int CellPadding
        {
			get
			{
				string s = Attributes["cellPadding"];
				// A missing or empty attribute reads as 0 instead of throwing.
				return string.IsNullOrEmpty(s) ? 0 : int.Parse(s);
            }

            set
            {
				Attributes["cellPadding"] = value.ToString();
			}
		}

		/// <summary>
		/// Gets or sets the prop.
		/// </summary>
		/// <value>The prop.</value>
		public FormControlProperty Property
        {
			get
			{
				return _prop;
            }
            set
            {
				_prop = value;
			}
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		public List<FormItem> Items
        {
			get
			{
				return _items;
			}
		}

		/// <summary>
		/// Gets or sets the attributes.
		/// </summary>
		/// <value>The attributes.</value>
		public NameValueCollection Attributes
        {
			get
			{
				return _attributes;
			// add set accessor for serialization
			}
            set
            {
				_attributes = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="FormControl"/> is readonly.
		/// </summary>
		/// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
		public bool ReadOnly
        {
			get
			{
				string s = Attributes["readOnly"];
				// A missing or empty attribute reads as false; any other text must parse as a
				// boolean or this throws.
				return string.IsNullOrEmpty(s) ? false : bool.Parse(s);
            }
            set
            {
				Attributes["readOnly"] = value.ToString();
			}
		}
		#endregion Xml Serialization Properties

		#region IXmlSerializable Members
		/// <summary>
		/// This method is reserved and should not be used. When implementing the <see cref="T:System.Xml.Serialization.IXmlSerializable"/> interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/> to the class.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
		/// </returns>
		System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

		/// <summary>
		/// Converts an object into its XML representation.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
		void IXmlSerializable.WriteXml(XmlWriter writer)
        {
			writer.WriteAttributeString("controlType", Type);

			// Every stored attribute is written as a plain XML attribute, so keys must be valid
			// XML names and must not be "controlType", which is written separately.
			foreach (string key in Attributes.AllKeys)
				writer.WriteAttributeString(key, Attributes[key]);

			// Write Attributes and Aggregations
			if (Property != null)
			{
				System.Xml.Serialization.XmlSerializer serializer =
					new XmlSerializer(typeof(FormControlProperty));

				serializer.Serialize(writer, Property);
			}

			if (Items.Count > 0)
			{
				System.Xml.Serialization.XmlSerializer serializer;
				serializer = new XmlSerializer(typeof(FormItem));

				foreach (FormItem fi in Items)
					serializer.Serialize(writer, fi);
			}
		}

		/// <summary>
		/// Generates an object from its XML representation.
		/// </summary>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
		void IXmlSerializable.ReadXml(XmlReader reader)
        {
            bool isEmpty = reader.IsEmptyElement;

			Type = reader.GetAttribute("controlType");

			// All attributes except controlType go into Attributes, which is how Uid, Width,
			// Source and the other wrapper properties come back after loading.
			if (reader.HasAttributes)
			{
				for (int i=0; i < reader.AttributeCount; i++ )
				{
					reader.MoveToAttribute(i);
					if (reader.Name != "controlType")
						Attributes.Add(reader.Name, reader.GetAttribute(i));
                }
			}

            if (!isEmpty)
            {
                if (reader.Read())
				{
					// To read all nodes inside root node
					System.Xml.Serialization.XmlSerializer serializer;
					serializer = new XmlSerializer(typeof(FormItem));

					// Item and Prop children are consumed whole by their serializers; other nodes
					// are skipped until this control's end tag or end of input.
					while (!(reader.Name == "Control" && reader.NodeType == XmlNodeType.EndElement))
					{
						if (reader.Name == "Item")
						{
							Items.Add((FormItem)serializer.Deserialize(reader));
						}
						else if (reader.Name == "Prop")
						{
							System.Xml.Serialization.XmlSerializer prop_serializer;
							prop_serializer = new XmlSerializer(typeof(FormControlProperty));
							// Only one Prop is kept; a later Prop element replaces an earlier one.
							Property = (FormControlProperty)prop_serializer.Deserialize(reader);
                        }
                        else
                        {
							reader.Read();
						}

						if (reader.EOF) break;
					}

					// Leaves the reader just past the end tag so the enclosing deserializer
					// resumes correctly.
					if (reader.Name == "Control" && reader.NodeType == XmlNodeType.EndElement)
					{
						reader.Read();
						return;
					}
				}
            }
            else
            {
                reader.Read();
            }
        }
		#endregion
    }
}
