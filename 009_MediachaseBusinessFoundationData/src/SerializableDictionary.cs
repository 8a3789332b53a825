/*
 * A Dictionary that XmlSerializer can write and read, because it implements IXmlSerializable with
 * its own element layout. Each entry becomes a KeyValuePair element holding Key and Value
 * elements, and the contents of each are written by an XmlSerializer for TKey or TValue. ReadXml
 * expects exactly the layout that WriteXml emits and adds the entries to the current contents. The
 * explicit interface members forward to protected virtual methods, so a subclass can replace
 * either side.
 */
namespace Mediachase.BusinessFoundation.Data
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region Constructors

        public SerializableDictionary() { }
        public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }
        public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }
        public SerializableDictionary(int capacity) : base(capacity) { }
        public SerializableDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) : base(dictionary, comparer) { }
        public SerializableDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer) { }
        /// <summary>
        /// Needed because the Dictionary base implements ISerializable; a [Serializable] subclass
        /// must hand the stored state on to it.
        /// </summary>
        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion Constructors

        #region IXmlSerializable Members

        /// <summary>
        /// Writes a SerializableDictionary element inside whatever element the caller has opened.
        /// For one entry with key 1 and value "a", the KeyValuePair holds a Key and a Value, each
        /// wrapping the element XmlSerializer produces for an int and a string.
        /// </summary>
        protected virtual void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            writer.WriteStartElement("SerializableDictionary");

            foreach (KeyValuePair<TKey, TValue> kvp in this)
            {
                writer.WriteStartElement("KeyValuePair");
                
                writer.WriteStartElement("Key");
                keySerializer.Serialize(writer, kvp.Key);
                writer.WriteEndElement();

                writer.WriteStartElement("Value");
                valueSerializer.Serialize(writer, kvp.Value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        protected virtual void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // Steps past the start tag of the enclosing element the reader is positioned on; the
            // last ReadEndElement below consumes that element's end tag.
            reader.Read();
            reader.ReadStartElement("SerializableDictionary");

            // Loops until the closing SerializableDictionary tag. MoveToContent at the end of each
            // pass skips whitespace, so the node type test sees the next element or end tag.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("KeyValuePair");
                reader.ReadStartElement("Key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("Value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Add is used rather than the indexer, so a repeated key in the XML throws
                // ArgumentException instead of overwriting.
                this.Add(key, value);

                reader.ReadEndElement();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
            reader.ReadEndElement();
        }

        /// <summary>
        /// Returning null is the IXmlSerializable convention for having no schema.
        /// </summary>
        protected virtual XmlSchema GetSchema()
        {
            return null;
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            ReadXml(reader);
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return GetSchema();
        }

        #endregion IXmlSerializable Members
    }
}
