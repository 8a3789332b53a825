/*
 * Holds the cells of one layout row and serializes them by hand. WriteXml writes each FormCell
 * with its own XmlSerializer directly inside the row element. ReadXml walks the row's children,
 * deserializing every "Cell" element and skipping any other node until it reaches the row's end
 * tag or the end of input, then moves past that end tag so the enclosing serializer can continue.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.MetaForm
{
    [Serializable]
    [XmlRoot(ElementName = "Row", Namespace = "TableLayout")]
    public class FormRow : IXmlSerializable
    {
        private List<FormCell> _cells = new List<FormCell>();

        public List<FormCell> Cells
        {
            get { return _cells; }
            set { _cells = value; }
        }

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FormCell));
            foreach (FormCell cell in this.Cells)
            {
                serializer.Serialize(writer, cell);
            }
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                // A self-closing row has no children and no end tag; one Read moves past it and
                // leaves Cells unchanged.
                reader.Read();
                return;
            }

            if (reader.Read())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(FormCell));


                // Deserialize consumes a whole Cell element and moves the reader past it, so only
                // other nodes need an explicit Read to keep the loop moving.
                while (!ShouldStopDeserializing(reader))
                {
                    if (reader.Name == "Cell")
                    {
                        this.Cells.Add((FormCell)serializer.Deserialize(reader));
                    }
                    else
                    {
                        reader.Read();
                    }

                    if (reader.EOF)
                        break;
                }

                if (ShouldStopDeserializing(reader))
                {
                    reader.Read(); //Read past the closing tag of the row
                    return;
                }
            }
        }

        /// <summary>
        /// True only on the end tag of a "Row" element.
        /// </summary>
        private static bool ShouldStopDeserializing(XmlReader reader)
        {
            return (reader.Name == "Row") && (reader.NodeType == XmlNodeType.EndElement);
        }
        #endregion
    }
}
