using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Summary description for FormCell.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "Cell", Namespace = "TableLayout")]
	public class FormCell : IXmlSerializable
	{
		#region Void Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FormCell"/> class.
		/// </summary>
		public FormCell() { }
		#endregion Void Constructor

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FormCell"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public FormCell(string name)
		{
			this._name = name;
		}
		#endregion Constructor

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FormCell"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="colSpan">The col span.</param>
		public FormCell(string name, int colSpan)
		{
			this._name = name;
			this._colSpan = colSpan;
		}
		#endregion Constructor

        #region Fields
        string _name;
		/// <summary>
		/// Defaults to one column so cells built with the parameterless constructor still span a
		/// column.
		/// </summary>
		int _colSpan = 1;
		/// <summary>
		/// Starts empty rather than null so ReadXml and the controller can add sections without a
		/// check.
		/// </summary>
		List<FormSection> _sections = new List<FormSection>();
        #endregion Fields

		#region XmlSerializable Properties
		/// <summary>
		/// Gets or sets the col span.
		/// </summary>
		/// <value>The col span.</value>
		[XmlAttribute("colSpan")]
        public int ColSpan
        {
			get
			{
				return _colSpan;
            }
            set
            {
				_colSpan = value;
			}
		}
		#endregion XmlSerializable Properties

        #region Properties
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlAttribute("name")]
        public string Name
        {
			get
			{
				return _name;
			}
            set
            {
				_name = value;
			}
		}

		/// <summary>
		/// Gets or sets the sections.
		/// </summary>
		/// <value>The sections.</value>
		public List<FormSection> Sections
        {
			get
			{
				return _sections;
            }
            set
            {
				_sections = value;
			}
		}
		#endregion Properties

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
			// The attribute names written here must match the ones ReadXml reads back; a mismatch
			// makes int.Parse fail on load.
			writer.WriteAttributeString("colSpan", ColSpan.ToString());
			writer.WriteAttributeString("name", Name);

			System.Xml.Serialization.XmlSerializer serializer;
			serializer = new XmlSerializer(typeof(FormSection));

			foreach (FormSection fs in Sections)
				serializer.Serialize(writer, fs);
		}

		/// <summary>
		/// Generates an object from its XML representation.
		/// </summary>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
		void IXmlSerializable.ReadXml(XmlReader reader)
        {
            bool bIsEmpty = reader.IsEmptyElement;

			// A stored cell without a colSpan attribute throws here, because int.Parse rejects
			// null.
			ColSpan = int.Parse(reader.GetAttribute("colSpan"));
			Name = reader.GetAttribute("name");

            // An empty element has no end tag, so the only step needed is the single Read in the
            // else branch that moves past it.
            if (!bIsEmpty)
            {
                if (reader.Read())
				{
					// To read all nodes inside root node
					System.Xml.Serialization.XmlSerializer serializer;
					serializer = new XmlSerializer(typeof(FormSection));

					// Section elements are handed whole to the serializer, which consumes them;
					// anything else is skipped one node at a time until this cell's end tag.
					while (!(reader.Name == "Cell" && reader.NodeType == XmlNodeType.EndElement))
					{
						if (reader.Name == "Section")
                        {
							Sections.Add((FormSection)serializer.Deserialize(reader));
						}
                        else
                        {
							reader.Read();
						}

						// Guards against looping forever when the input is truncated and the end
						// tag never arrives.
						if (reader.EOF) break;
					}

					// The reader must end just past this element so the caller's serializer
					// continues at the next sibling.
					if (reader.Name == "Cell" && reader.NodeType == XmlNodeType.EndElement)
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
