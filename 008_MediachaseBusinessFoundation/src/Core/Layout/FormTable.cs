/*
 * Holds a table layout (width, column spec, cell padding and a list of rows) and serializes it to
 * and from XML by hand. WriteXml writes the attributes and then each FormRow through an
 * XmlSerializer. ReadXml reads the attributes back, then deserializes every Row child until the
 * closing Table element, skipping any other nodes.
 */
#region using Directives

using System;
using System.Web.UI;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;

#endregion

namespace Mediachase.BusinessFoundation.Core.Layout
{
	[XmlRoot(ElementName = "Table", Namespace = "TableLayout" )]
	[Serializable]
	public class FormTable : IXmlSerializable
	{
		#region Fields

		private string _width;
		private string _columns;
		private int _cellPadding;

		/// <summary>
		/// Initialized here so Rows is not null on a new instance, since ReadXml appends to it.
		/// </summary>
		private List<FormRow> _rows = new List<FormRow>();
		#endregion

		public FormTable()
		{
		}
		public FormTable(string width, string columns, int cellPadding)
		{
			_width = width;
			_columns = columns;
			_cellPadding = cellPadding;
		}

		#region Properties
		[XmlAttribute("width")]
		public string Width
		{
			get { return _width; }
			set { _width = value; }
		}
		[XmlAttribute("columns")]
		public string Columns
		{
			get { return _columns; }
			set { _columns = value; }
		}
		[XmlAttribute("cellPadding")]
		public int CellPadding
		{
			get { return _cellPadding; }
			set { _cellPadding = value; }
		}
		[XmlArray("")]
		[XmlArrayItem("Row")]
		public List<FormRow> Rows
		{
			get { return _rows; }
			set { _rows = value; }
		}
		#endregion

		#region IXmlSerializable Members

		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}

		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("xmlns", "xsi", "http://www.w3.org/2000/xmlns/", "http://www.w3.org/2001/XMLSchema-instance");
			writer.WriteAttributeString("xmlns", "xsd", "http://www.w3.org/2000/xmlns/", "http://www.w3.org/2001/XMLSchema");
			writer.WriteAttributeString("width", Width);
			writer.WriteAttributeString("columns", Columns);
			writer.WriteAttributeString("cellPadding", CellPadding.ToString());
			XmlSerializer x = new XmlSerializer(typeof(FormRow));
			
			foreach( FormRow r in Rows)
				x.Serialize(writer, r);
		}

		void IXmlSerializable.ReadXml(XmlReader reader)
		{
			// Captured before the attributes are read because an empty <Table .../> has no
			// children and no end tag, so the else branch only moves past it.
			bool IsEmpty = reader.IsEmptyElement;

			#region Parse attributes
			this.Width = reader.GetAttribute("width");
			this.Columns = reader.GetAttribute("columns");
			// int.Parse throws if cellPadding is missing or not an integer.
			this.CellPadding = int.Parse(reader.GetAttribute("cellPadding"));
			#endregion

			if (!IsEmpty)
			{
				if (reader.Read())
				{
					XmlSerializer x = new XmlSerializer(typeof(FormRow));
					// Deserialize moves the reader past each Row element, and any other node is
					// skipped with Read.
					while(!(reader.Name == "Table" && reader.NodeType == XmlNodeType.EndElement))
					{
						if(reader.Name == "Row")
							Rows.Add((FormRow)x.Deserialize(reader));
						else
							reader.Read();	
						
						// Stops the loop if the input ends before </Table> is reached.
						if(reader.EOF)
							break;
					}
					// Consumes the end tag so the caller's reader is left just after this element.
					if(reader.Name == "Table" && reader.NodeType == XmlNodeType.EndElement)
						reader.Read();
				}
			}
			else
				reader.Read();
		}

		#endregion
	}
}
