using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Represents a named collection of key/value pairs.
	/// </summary>
	[Serializable]
	public sealed class AttributeCollection : NameObjectCollectionBase, IXmlSerializable, IChangeTracking
	{
		/// <summary>
		/// Names of every entry, kept beside the base store so ContainsKey can answer from it.
		/// Every path that adds or removes a name must update this table as well.
		/// </summary>
		private Hashtable keysCache = new Hashtable();
		private bool _isChanged = false;
		[Serializable]
		private class XmlSerializedItem
		{
			public XmlSerializedItem() {}
			public XmlSerializedItem(string type, string data) 
			{
				this.Type = type;
				// Removes every "xsi:" substring anywhere in the data, not just prefixes on
				// attributes. WriteXml later writes it back in this altered form.
				this.Data = data.Replace("xsi:", ""); // fix for 1.1;
			}
			
			public string Type { get; set; }
			public string Data { get; set; }
		}
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeCollection"/> class.
		/// </summary>
		public AttributeCollection() : base()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeCollection"/> class with the specified initial size.
		/// </summary>
		/// <param name="capacity">The initial number of entries that the <see cref="AttributeCollection"/> can contain.</param>
		public AttributeCollection(int capacity) : base(capacity)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeCollection"/> class with the specified initial size and copies the entries of the given collection.
		/// </summary>
		/// <param name="capacity">The initial number of entries that the <see cref="AttributeCollection"/> can contain.</param><param name="collection">The collection to copy.</param>
		public AttributeCollection(int capacity, AttributeCollection collection ) : base (capacity)
		{
			AddRange(collection);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeCollection"/> class that is serializable using the specified <see cref="T:System.Runtime.Serialization.SerializationInfo"/> and <see cref="T:System.Runtime.Serialization.StreamingContext"/>.
		/// </summary>
		/// <param name="info">A <see cref="T:System.Runtime.Serialization.SerializationInfo"/> object containing the information required to serialize the <see cref="AttributeCollection"/>.</param><param name="context">A <see cref="T:System.Runtime.Serialization.StreamingContext"/> object containing the source and destination of the serialized stream associated with the <see cref="AttributeCollection"/>.</param>
		private AttributeCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{

		} 

		/// <summary>
		/// Completes deserialization and rebuilds the names table from the restored entries.
		/// </summary>
		/// <param name="sender">The source of the deserialization event.</param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			foreach (string key in BaseGetAllKeys())
			{
				if (!keysCache.ContainsKey(key))
					keysCache.Add(key, null);
			}
		}
		#endregion

		#region AddRange
		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="collection">The collection.</param>
		public void AddRange(AttributeCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
			int count = collection.Count;
			for (int i = 0; i < count; i++ )
			{
				string key = collection.GetKey(i);
				// BaseGet skips the lazy rebuild, so values still in stored form are copied as the
				// same stored item.
				object val = collection.BaseGet(i);
				// BaseAdd allows a repeated name as a second entry, while keysCache keeps the name
				// only once.
				Add(key, val);
			}
		} 
		#endregion

		#region Add
		/// <summary>
		/// Adds the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		public void Add(string name, object value)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException("Collection Read Only");
			// The changed flag is set before the base call, so it stays set even if that call
			// throws.
			this.SetChanged();
			BaseAdd(name, value);
			// Add it to keys cach also
			if (!keysCache.ContainsKey(name))
				keysCache.Add(name, null);
		} 
		#endregion

		#region CopyTo
		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name="dest">The dest.</param>
		/// <param name="index">The index.</param>
		public void CopyTo(Array dest, int index)
		{
			if (dest == null)
				throw new ArgumentNullException("dest");
			if (dest.Rank != 1)
				throw new ArgumentException("Array is multi rank");
			if (index < 0)
				throw new ArgumentOutOfRangeException("index");
			if (dest.Length - index < Count)
				throw new ArgumentException("Insufficient Space");
			for (int i = 0; i < this.Count; i++)
				dest.SetValue(GetValue(i), i + index);
		} 
		#endregion

		#region Clear
		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear() 
		{
			// Don;t allow collection edit
			if (this.IsReadOnly)
				throw new NotSupportedException("Collection Read Only");

			this.SetChanged();
			BaseClear();
			// Clear cach hash
			keysCache.Clear();
		} 
		#endregion

		#region Get
		/// <summary>
		/// Gets the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public T GetValue<T>(string name)
		{
			return (T)this.GetValue(name);
		} 

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns></returns>
		public T GetValue<T>(string name, T defaultValue)
		{
			// The default comes back only when the name is absent. A name stored with null is
			// still cast, which throws for a value type T.
			if (ContainsKey(name))
				return (T)this.GetValue(name);
			else
				return defaultValue;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public T GetValue<T>(int index)
		{
			return (T)this.GetValue(index);
		} 
        
		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <param name="index">Index of the.</param>
		/// <returns></returns>
		public string GetKey(int index)
		{
			return this.BaseGetKey(index);
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public object GetValue(int index) 
		{
			object value = this.BaseGet(index);
			// If value can't be found, return
			if (value == null)
				return null;
			// If value is deserialized, deserrialize it and save as IsReady object
			XmlSerializedItem xmlValue = value as XmlSerializedItem;
			if (xmlValue != null)
			{
				value = McXmlSerializer.GetObject(xmlValue.Type, xmlValue.Data);
				this.BaseSet(index, value);
			}
			return value;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public object GetValue(string name)
		{
			object value = this.BaseGet(name);
			if (value == null)
				return null;
			// If value is deserialized, deserrialize it and save as IsReady object
			XmlSerializedItem xmlValue = value as XmlSerializedItem;
			if (xmlValue != null)
			{
				value = McXmlSerializer.GetObject(xmlValue.Type, xmlValue.Data);
				this.BaseSet(name, value);
			}
			return value;
		} 
		#endregion

		#region Remove
		/// <summary>
		/// Removes the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		public void Remove(string name)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException("Collection Read Only");
			this.SetChanged();
			// BaseRemove drops every entry with this name, matching the single keysCache entry
			// removed next.
			BaseRemove(name);
			keysCache.Remove(name);
		} 
		#endregion

		#region SetValue
		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		public void SetValue(string name, object value)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException("Collection Read Only");
			this.SetChanged();
			BaseSet(name, value);
			// Add it to keys cash
			if (!keysCache.ContainsKey(name))
				keysCache.Add(name, null);
		} 
		#endregion

		#region GetAllKeys
		/// <summary>
		/// Gets all keys.
		/// </summary>
		/// <returns></returns>
		public string[] GetAllKeys()
		{
			return BaseGetAllKeys();
		} 
		#endregion

		#region this[] members
		/// <summary>
		/// Gets the <see cref="System.Object"/> at the specified index.
		/// </summary>
		/// <value></value>
		public object this[int index] 
		{
			get 
			{
				return GetValue(index);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Object"/> with the specified name.
		/// </summary>
		/// <value></value>
		public object this[string name] 
		{
			get 
			{
				return GetValue(name);
			}
			set 
			{
				// Don;t allow collection edit
				if (this.IsReadOnly)
					throw new NotSupportedException("Collection Read Only");
				this.SetChanged();
				// BaseSet adds the entry if the name is absent, so keysCache must learn it here
				// too.
				BaseSet(name, value);
				// Add it to keys cach
				if (!keysCache.ContainsKey(name))
					keysCache.Add(name, null);
			}
		} 
		#endregion

		#region ContainsKey
		/// <summary>
		/// Contains the key.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public bool ContainsKey(string name)
		{
			return keysCache.ContainsKey(name);
		} 
		#endregion

		#region IXmlSerializable Members
		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}

		/// <summary>
		/// <para>Reads XML</para>
		/// </summary>
		/// <param name="reader">
		/// <para>The reader</para>
		/// </param>
		private void ReadXml(XmlReader reader)
		{
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			// Fields are read by position with unnamed ReadStartElement calls, so Name, then Type,
			// then an optional Value must come in exactly the order WriteXml writes them.
			while ((reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None))
			{
				reader.ReadStartElement(); // Attr
				string attrName = string.Empty;
				string attrType = string.Empty;

				// Name
				reader.ReadStartElement();
				attrName = reader.ReadString();
				reader.ReadEndElement();

				// type
				reader.ReadStartElement();
				attrType = reader.ReadString();
				reader.ReadEndElement();

				// Read Value
				if (attrType == "Null")
				{
					this.Add(attrName, null);
				}
				else
				{
					reader.ReadStartElement();
					// Keep it as serialized string, and deserialized it if needed
					string attrData = reader.ReadOuterXml();
					// Goes through Add, so a collection just read from XML reports IsChanged as
					// true until AcceptChanges is called.
					this.Add(attrName, new XmlSerializedItem(attrType, attrData));
					reader.ReadEndElement();
				}
				reader.ReadEndElement();
			}
			// Consumes the end tag of the enclosing element that stopped the loop.
			reader.ReadEndElement();
		}

		/// <summary>
		/// Reads the XML.
		/// </summary>
		/// <param name="reader">The reader.</param>
		void IXmlSerializable.ReadXml(XmlReader reader)
		{
			ReadXml(reader);
		}

		/// <summary>
		/// <para>Write XML</para>
		/// </summary>
		/// <param name="writer">
		/// <para>Object of type XmlWriter writer writes result to</para>
		/// </param>
		private void WriteXml(XmlWriter writer)
		{
			// Go every object in collection
			foreach (string key in this.Keys)
			{
				// Write 
				writer.WriteStartElement("Attr");

				// Name
				writer.WriteStartElement("Name");
				writer.WriteString(key);
				writer.WriteEndElement();

				// Type
				object value = this.BaseGet(key);
				writer.WriteStartElement("Type");
				XmlSerializedItem serializedItem = value as XmlSerializedItem;
				if (value != null)
				{
					if (serializedItem != null)
						writer.WriteString(serializedItem.Type);
					else
						writer.WriteString(AssemblyUtil.GetTypeString(value.GetType()));
				}
				else
				{
					writer.WriteString("Null");
				}
				writer.WriteEndElement();

				// Value
				if (value != null)
				{
					writer.WriteStartElement("Value");

					// A value never read is still in stored form and is written back raw, so it
					// round-trips without being rebuilt.
					if (serializedItem != null)
						writer.WriteRaw(serializedItem.Data);
					else
					{
						XmlSerializer s = new XmlSerializer(value.GetType());
						s.Serialize(writer, value);
					}
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes the XML.
		/// </summary>
		/// <param name="writer">The writer.</param>
		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
			WriteXml(writer);
		} 
		#endregion

		#region Change Tracking
		private void SetChanged()
		{
			this.IsChanged = true;
		}

		private bool IsChanged
		{
			get 
			{
				return _isChanged;
			}
			set 
			{
				_isChanged = value;
			}
		}
		bool IChangeTracking.IsChanged
		{
			get
			{
				return this.IsChanged;
			}
		}

		private void AcceptChanges()
		{
			// Clears only the changed flag. Stored values and read-only state stay as they are.
			this.IsChanged = false;
		}

		void IChangeTracking.AcceptChanges()
		{
			this.AcceptChanges();
		} 
		#endregion
	}
}
