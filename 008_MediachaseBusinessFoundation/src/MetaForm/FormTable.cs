using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Implements IXmlSerializable, so the XmlArray and XmlAttribute markings on its members are
	/// not what shapes its XML; WriteXml and ReadXml below do.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "Table", Namespace = "TableLayout")]
	public class FormTable : IXmlSerializable
	{
		private string _width;
		private string _columns;
		private int _cellPadding;
		private List<FormRow> _rows = new List<FormRow>();

		/// <summary>
		/// Initializes a new instance of the <see cref="FormTable"/> class.
		/// </summary>
		public FormTable()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormTable"/> class.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="columns">The columns.</param>
		/// <param name="cellPadding">The cell padding.</param>
		public FormTable(string width, string columns, int cellPadding)
		{
			this._width = width;
			this._columns = columns;
			this._cellPadding = cellPadding;
		}

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		[XmlAttribute("width")]
		public string Width
		{
			get { return _width; }
			set { _width = value; }
		}

		/// <summary>
		/// Gets or sets the columns.
		/// </summary>
		/// <value>The columns.</value>
		[XmlAttribute("columns")]
		public string Columns
		{
			get { return _columns; }
			set { _columns = value; }
		}

		/// <summary>
		/// Gets or sets the cell padding.
		/// </summary>
		/// <value>The cell padding.</value>
		[XmlAttribute("cellPadding")]
		public int CellPadding
		{
			get { return _cellPadding; }
			set { _cellPadding = value; }
		}

		/// <summary>
		/// Gets or sets the rows.
		/// </summary>
		/// <value>The rows.</value>
		[XmlArray("")]
		[XmlArrayItem("Row")]
		public List<FormRow> Rows
		{
			get { return _rows; }
			set { _rows = value; }
		}

		/// <summary>
		/// Returning null is the usual answer for IXmlSerializable; no schema is offered for this
		/// type.
		/// </summary>
		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}

		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
			// Declares the xsi and xsd prefixes by hand, since custom WriteXml gets none of the
			// declarations XmlSerializer would add itself.
			writer.WriteAttributeString("xmlns", "xsi", "http://www.w3.org/2000/xmlns/", "http://www.w3.org/2001/XMLSchema-instance");
			writer.WriteAttributeString("xmlns", "xsd", "http://www.w3.org/2000/xmlns/", "http://www.w3.org/2001/XMLSchema");

			writer.WriteAttributeString("width", this.Width);
			writer.WriteAttributeString("columns", this.Columns);
			writer.WriteAttributeString("cellPadding", this.CellPadding.ToString());

			// Rows are written one after another straight under Table, with no wrapping element,
			// matching how ReadXml looks for Row elements.
			XmlSerializer serializer = new XmlSerializer(typeof(FormRow));
			foreach (FormRow row in this.Rows)
			{
				serializer.Serialize(writer, row);
			}
		}

		void IXmlSerializable.ReadXml(XmlReader reader)
		{
			// Once our reader is at the correct element we can read the attributes as before:
			bool isEmptyElement = reader.IsEmptyElement;
			this.Width = reader.GetAttribute("width");
			this.Columns = reader.GetAttribute("columns");
			// A missing cellPadding reads as 0; a present but non-numeric value makes int.Parse
			// throw.
			this.CellPadding = int.Parse(reader.GetAttribute("cellPadding") == null ? "0" : reader.GetAttribute("cellPadding"));

			if (!isEmptyElement) // there is more to this element if it is not empty
			{
				if (reader.Read())
				{
					XmlSerializer serializer = new XmlSerializer(typeof(FormRow));
					// Loops until the closing Table tag; Deserialize moves the reader past each
					// Row, and any other node is skipped one Read at a time.
					while (!((reader.Name == "Table") && (reader.NodeType == XmlNodeType.EndElement)))
					{
						if (reader.Name == "Row")
						{
							this.Rows.Add((FormRow)serializer.Deserialize(reader));
						}
						else
						{
							reader.Read();
						}

						// Stops on truncated input that never reaches a closing Table tag, so the
						// loop cannot spin forever.
						if (reader.EOF)
							break;
					}

					// Steps past the closing Table tag so the outer reader continues with the next
					// sibling.
					if ((reader.Name == "Table") && (reader.NodeType == XmlNodeType.EndElement))
					{
						reader.Read();
					}
				}
			}
			else	// this element is empty - just say we read the element and move on
				reader.Read(); // move off this element
		}
	}
}
