using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Mediachase.BusinessFoundation.Core.Layout
{
	/// <summary>
	/// XML form of a layout row: a "Row" element holding "Cell" elements, each serialized as a
	/// FormCell.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "Row", Namespace = "TableLayout")]
	public class FormRow : IXmlSerializable
	{
		#region private List<FormCell> _cells = new List<FormCell>();
		private List<FormCell> _cells = new List<FormCell>();
		#endregion

		#region public FormRow()
		public FormRow()
		{
		}
		#endregion

		#region public List<FormCell> Cells
		/// <summary>
		/// Gets or sets the cells.
		/// </summary>
		/// <value>The cells.</value>
		public List<FormCell> Cells
		{
			get { return _cells; }
			set { _cells = value; }
		}
		#endregion

		#region IXmlSerializable Members
		/// <summary>
		/// This method is reserved for future releases.
		/// </summary>
		/// <returns></returns>
		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}
		/// <summary>
		/// Converts properties of an <see cref="FormRow"/> object to a string representation.
		/// </summary>
		/// <param name="writer">A reference to a <see cref="XmlWriter"/> that accepts the string representation.</param>
		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
			XmlSerializer xml = new XmlSerializer(typeof(FormCell));
			foreach (FormCell c in Cells)
			{
				xml.Serialize(writer, c);
			}
		}
		/// <summary>
		/// Parses a string representation of an <see cref="FormRow"/> object.
		/// </summary>
		/// <param name="reader">A reference to a <see cref="XmlReader"/> that contains the string representation.</param>
		void IXmlSerializable.ReadXml(XmlReader reader)
		{
			// An empty Row element has no end tag, so the reader only steps past it.
			bool isEmptyElement = reader.IsEmptyElement;
			if (isEmptyElement == false)
			{
				if (reader.Read())
				{
					XmlSerializer xml = new XmlSerializer(typeof(FormCell));
					// Reads until the Row end tag, deserializing each Cell and skipping any other
					// node; the EOF check stops a truncated document from looping forever.
					while (!(reader.Name == "Row" && reader.NodeType == XmlNodeType.EndElement))
					{
						if (reader.Name == "Cell")
							Cells.Add((FormCell)xml.Deserialize(reader));
						else
							reader.Read();
						if (reader.EOF)
						{
							break;
						}
					}
					// Consumes the Row end tag so the caller's reader is positioned on the next
					// sibling.
					if (reader.Name == "Row" && reader.NodeType == XmlNodeType.EndElement)
						reader.Read();
				}
			}
			else
				reader.Read();
		}
		#endregion

	}
}
