using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using EPiServer.Commerce.Storage;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Storage
{
    /// <summary>
    /// Base class for objects whose fields, the system columns and the meta fields of their meta class alike,
    /// are kept by field name, loaded from data rows and saved back through a meta-data context.
    /// </summary>
    [Serializable]
    public abstract class MetaStorageBase : MetaObject, ISerializable, IXmlSerializable, IExtendedProperties
    {
        /// <summary>
        /// The element that holds an object's own fields and collections in its XML form.
        /// </summary>
        protected const string ObjectElementName = "MetaObject";

        private const string FieldElementName = "Field";

        [NonSerialized]
        private MetaClass _metaClass;
        private string _metaClassName;
        private Hashtable _fields = new Hashtable(StringComparer.OrdinalIgnoreCase);
        private MetaObjectState _objectState = MetaObjectState.Added;
        [NonSerialized]
        private Func<string, object> _getDefaultValue;
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string[]> _tableColumns = new System.Collections.Concurrent.ConcurrentDictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MetaStorageBase"/> class for a new object of the meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        protected MetaStorageBase(MetaClass metaClass) : base(metaClass, 0)
        {
            SetMetaClass(metaClass);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaStorageBase"/> class for a new object, taking the
        /// starting value of each field of the meta class from the callback.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <param name="getFieldValue">Gives the starting value of a field by name, or null.</param>
        protected MetaStorageBase(MetaClass metaClass, Func<string, object> getFieldValue) : this(metaClass)
        {
            if (getFieldValue == null)
            {
                return;
            }

            // Fields that are not meta fields of the class take their starting value when first read.
            _getDefaultValue = getFieldValue;
            foreach (var name in GetFieldNames())
            {
                var value = getFieldValue(name);
                if (value != null)
                {
                    _fields[name] = value;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaStorageBase"/> class from the current record of a reader.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <param name="reader">The reader.</param>
        protected MetaStorageBase(MetaClass metaClass, IDataReader reader) : this(metaClass)
        {
            Load(reader);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaStorageBase"/> class from serialized data.
        /// </summary>
        protected MetaStorageBase(SerializationInfo info, StreamingContext context) : base(null, 0)
        {
            _metaClassName = info.GetString("MetaClassName");
            _fields = (Hashtable)info.GetValue("Fields", typeof(Hashtable)) ?? new Hashtable(StringComparer.OrdinalIgnoreCase);
            _objectState = (MetaObjectState)info.GetValue("ObjectState", typeof(MetaObjectState));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the meta class of the object; after deserialization it is loaded again by name.
        /// </summary>
        public override MetaClass MetaClass
        {
            get
            {
                if (_metaClass == null && _metaClassName != null)
                {
                    _metaClass = MetaClass.Load(MetaDataContext.Instance, _metaClassName);
                }
                return _metaClass;
            }
        }

        /// <summary>
        /// Gets the state of the object: Added until it is saved, Modified once a field changes, Deleted once deleted.
        /// </summary>
        public override MetaObjectState ObjectState
        {
            get { return _objectState; }
        }

        /// <summary>
        /// Gets the fields of the object by name.
        /// </summary>
        public Hashtable Properties
        {
            get { return _fields; }
        }

        /// <summary>
        /// Gets or sets a field value; a field never set reads as null.
        /// </summary>
        /// <param name="name">The field name.</param>
        public override object this[string name]
        {
            get
            {
                if (_getDefaultValue != null && !_fields.ContainsKey(name))
                {
                    var value = _getDefaultValue(name);
                    if (value != null)
                    {
                        _fields[name] = value;
                    }
                    return value;
                }
                return _fields[name];
            }
            set
            {
                _fields[name] = value is DBNull ? null : value;
                MarkDirty();
            }
        }
        #endregion

        #region Field access
        /// <summary>
        /// Gets a field as a string, or null.
        /// </summary>
        protected string GetString(string name)
        {
            var value = this[name];
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a field as an integer, or 0 when it is not set.
        /// </summary>
        protected int GetInt(string name)
        {
            var value = this[name];
            return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a field as a decimal, or 0 when it is not set.
        /// </summary>
        protected decimal GetDecimal(string name)
        {
            var value = this[name];
            return value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a field as a boolean, or false when it is not set.
        /// </summary>
        protected bool GetBool(string name)
        {
            var value = this[name];
            return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a field as a date, or <see cref="DateTime.MinValue"/> when it is not set.
        /// </summary>
        protected DateTime GetDateTime(string name)
        {
            var value = this[name];
            return value == null ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a field as a guid, or <see cref="Guid.Empty"/> when it is not set.
        /// </summary>
        protected Guid GetGuid(string name)
        {
            var value = this[name];
            if (value == null)
            {
                return Guid.Empty;
            }
            return value is Guid guid ? guid : new Guid(value.ToString());
        }

        /// <summary>
        /// Gets a field as a nullable integer.
        /// </summary>
        protected int? GetNullableInt(string name)
        {
            var value = this[name];
            return value == null ? null : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a field as a nullable date.
        /// </summary>
        protected DateTime? GetNullableDateTime(string name)
        {
            var value = this[name];
            return value == null ? null : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }
        #endregion

        #region State
        /// <summary>
        /// Marks the object as changed, unless it is new or deleted.
        /// </summary>
        protected void MarkDirty()
        {
            if (_objectState == MetaObjectState.Unchanged)
            {
                _objectState = MetaObjectState.Modified;
            }
        }

        /// <summary>
        /// Marks the object as new, so that saving inserts it.
        /// </summary>
        protected void MarkNew()
        {
            _objectState = MetaObjectState.Added;
        }

        /// <summary>
        /// Marks the object as not saved yet, so that saving inserts a copy of it.
        /// </summary>
        internal virtual void MarkAsNew()
        {
            MarkNew();
        }

        /// <summary>
        /// Marks the object to be deleted when it is saved.
        /// </summary>
        public virtual void Delete()
        {
            _objectState = MetaObjectState.Deleted;
        }

        /// <summary>
        /// Sets the meta class of the object.
        /// </summary>
        protected void SetMetaClass(MetaClass metaClass)
        {
            _metaClass = metaClass;
            _metaClassName = metaClass?.Name;
        }
        #endregion

        #region Load and save
        /// <summary>
        /// Loads the fields from the columns of a row; the object is then unchanged.
        /// </summary>
        /// <param name="row">The row.</param>
        internal virtual void Load(DataRow row)
        {
            foreach (DataColumn column in row.Table.Columns)
            {
                var value = row[column];
                _fields[column.ColumnName] = value is DBNull ? null : value;
            }
            _objectState = MetaObjectState.Unchanged;
        }

        /// <summary>
        /// Loads the meta fields of an object loaded from its storage table, from the table of its meta class where
        /// saving writes them under the object id.
        /// </summary>
        /// <param name="context">The meta-data context.</param>
        internal void LoadMetaFields(MetaDataContext context)
        {
            var metaTable = MetaClass?.TableName;
            if (metaTable == null || StorageIdField == null || GetInt(StorageIdField) == 0)
            {
                return;
            }
            var command = CreateCommand(context, "select * from [" + metaTable + "] where ObjectId = @Id");
            command.Parameters.Add(new DataParameter("Id", GetInt(StorageIdField)));
            var table = DataService.LoadTable(command);
            foreach (DataColumn column in table.Rows.Count == 0 ? new DataColumn[0] : table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "ObjectId").ToArray())
            {
                var value = table.Rows[0][column];
                _fields[column.ColumnName] = value is DBNull ? null : value;
            }
        }

        /// <summary>
        /// Loads the fields from the current record of a reader; the object is then unchanged.
        /// </summary>
        /// <param name="reader">The reader.</param>
        internal virtual void Load(IDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var value = reader.GetValue(i);
                _fields[reader.GetName(i)] = value is DBNull ? null : value;
            }
            _objectState = MetaObjectState.Unchanged;
        }

        /// <summary>
        /// Saves all modifications. If overridden, the base method must be called.
        /// </summary>
        public abstract void AcceptChanges();

        /// <summary>
        /// Saves all modifications through the meta-data context.
        /// </summary>
        /// <param name="context">The meta-data context.</param>
        public override void AcceptChanges(MetaDataContext context)
        {
            AcceptChanges(context, true);
        }

        /// <summary>
        /// Gets the table the system fields are stored in, or null when the object is not stored by itself.
        /// </summary>
        protected virtual string StorageTableName
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the name of the identity field of the storage table.
        /// </summary>
        protected virtual string StorageIdField
        {
            get { return null; }
        }

        /// <summary>
        /// Saves all modifications through the meta-data context: the system fields go to the storage table (a
        /// new object takes its id from it) and the meta fields to the table of the meta class, under the same
        /// object id. A deleted object is removed from both and stays deleted; any other one is unchanged afterwards.
        /// </summary>
        /// <param name="context">The meta-data context.</param>
        /// <param name="saveSystem">Whether the system fields are saved as well as the meta fields.</param>
        internal virtual void AcceptChanges(MetaDataContext context, bool saveSystem)
        {
            if (StorageTableName != null && context != null && _objectState != MetaObjectState.Unchanged)
            {
                Save(context, saveSystem);
            }
            if (_objectState != MetaObjectState.Deleted)
            {
                _objectState = MetaObjectState.Unchanged;
            }
        }

        private void Save(MetaDataContext context, bool saveSystem)
        {
            var metaTable = MetaClass?.TableName;
            int id = GetInt(StorageIdField);

            if (_objectState == MetaObjectState.Deleted)
            {
                if (id == 0)
                {
                    return;
                }
                if (metaTable != null)
                {
                    Execute(context, "delete from [" + metaTable + "] where ObjectId = @Id", new Hashtable { { "Id", id } });
                }
                Execute(context, "delete from [" + StorageTableName + "] where [" + StorageIdField + "] = @Id", new Hashtable { { "Id", id } });
                return;
            }

            if (MetaClass != null)
            {
                _fields["MetaClassId"] = MetaClass.Id;
            }

            // A new object is inserted, even one that took another's id with its fields (as a copied line item does).
            if (_objectState == MetaObjectState.Added)
            {
                id = 0;
            }

            if (saveSystem || id == 0)
            {
                var values = GetColumnValues(context, StorageTableName, StorageIdField);
                if (id == 0)
                {
                    var sql = "insert into [" + StorageTableName + "] (" + string.Join(", ", values.Keys.Cast<string>().Select(c => "[" + c + "]")) + ") values (" +
                        string.Join(", ", values.Keys.Cast<string>().Select(c => "@" + c)) + "); select cast(scope_identity() as int)";
                    id = Convert.ToInt32(Execute(context, sql, values, true), CultureInfo.InvariantCulture);
                    _fields[StorageIdField] = id;
                }
                else if (values.Count > 0)
                {
                    var sql = "update [" + StorageTableName + "] set " + string.Join(", ", values.Keys.Cast<string>().Select(c => "[" + c + "] = @" + c)) +
                        " where [" + StorageIdField + "] = @Id__";
                    values["Id__"] = id;
                    Execute(context, sql, values);
                }
            }

            if (metaTable != null)
            {
                var values = GetColumnValues(context, metaTable, "ObjectId");
                values["ObjectId"] = id;
                var columns = values.Keys.Cast<string>().ToList();
                var sql = "if exists (select 1 from [" + metaTable + "] where ObjectId = @ObjectId) " +
                    (columns.Count > 1 ? "update [" + metaTable + "] set " + string.Join(", ", columns.Where(c => c != "ObjectId").Select(c => "[" + c + "] = @" + c)) + " where ObjectId = @ObjectId " : "select 1 ") +
                    "else insert into [" + metaTable + "] (" + string.Join(", ", columns.Select(c => "[" + c + "]")) + ") values (" + string.Join(", ", columns.Select(c => "@" + c)) + ")";
                Execute(context, sql, values);
            }
        }

        /// <summary>
        /// Gets the values of the fields that are columns of the table, but for the key column.
        /// </summary>
        private Hashtable GetColumnValues(MetaDataContext context, string table, string keyColumn)
        {
            Func<string, string[]> load = name =>
            {
                var command = CreateCommand(context, "select top 0 * from [" + name + "]");
                return DataService.LoadTable(command).Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            };
            var columns = _tableColumns.GetOrAdd(table, load);
            // A user meta field added to the class since its table's columns were read is a new column of that table
            // (the system fields are the storage table's columns).
            if (MetaClass != null && table.Equals(MetaClass.TableName, StringComparison.OrdinalIgnoreCase) &&
                MetaClass.GetUserMetaFields().Any(field => !columns.Contains(field.Name, StringComparer.OrdinalIgnoreCase)))
            {
                columns = _tableColumns[table] = load(table);
            }
            var values = new Hashtable(StringComparer.OrdinalIgnoreCase);
            foreach (var column in columns)
            {
                if (!column.Equals(keyColumn, StringComparison.OrdinalIgnoreCase) && _fields.ContainsKey(column))
                {
                    values[column] = _fields[column];
                }
            }
            return values;
        }

        private static object Execute(MetaDataContext context, string sql, Hashtable values, bool scalar = false)
        {
            var command = CreateCommand(context, sql);
            foreach (DictionaryEntry entry in values)
            {
                command.Parameters.Add(new DataParameter((string)entry.Key, entry.Value ?? DBNull.Value));
            }
            if (scalar)
            {
                return DataService.ExecuteScalar(command).Scalar;
            }
            DataService.ExecuteNonExec(command);
            return null;
        }

        private static DataCommand CreateCommand(MetaDataContext context, string sql)
        {
            return new DataCommand
            {
                ConnectionString = context.ConnectionString,
                CommandType = CommandType.Text,
                CommandText = sql,
                Parameters = new DataParameters()
            };
        }

        /// <summary>
        /// Gets the names of the fields of the meta class, or none when there is no meta class.
        /// </summary>
        private IEnumerable<string> GetFieldNames()
        {
            var metaClass = MetaClass;
            if (metaClass == null)
            {
                return Enumerable.Empty<string>();
            }
            return metaClass.MetaFields.Select(field => field.Name);
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Creates a deep copy of the object.
        /// </summary>
        public object Clone()
        {
            return DeepCloneImplementation();
        }

        /// <summary>
        /// Creates a deep copy of the object.
        /// </summary>
        public object DeepClone()
        {
            return DeepCloneImplementation();
        }

        /// <summary>
        /// Called by derived types to create copies of themselves; the copy has its own fields.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        protected virtual object DeepCloneImplementation()
        {
            var copy = (MetaStorageBase)MemberwiseClone();
            copy._fields = new Hashtable(_fields, StringComparer.OrdinalIgnoreCase);
            return copy;
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Writes the meta class name, the fields and the state.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("MetaClassName", _metaClassName);
            info.AddValue("Fields", _fields, typeof(Hashtable));
            info.AddValue("ObjectState", _objectState, typeof(MetaObjectState));
        }
        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// This method is reserved and should not be used.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public virtual void ReadXml(XmlReader reader)
        {
            ReadXml(GetXDocument(reader));
        }

        /// <summary>
        /// Reads the fields from the object element of the document.
        /// </summary>
        /// <param name="doc">The document.</param>
        protected virtual void ReadXml(XDocument doc)
        {
            var element = GetObjectElement(doc);
            _metaClassName = (string)element.Attribute("MetaClass") ?? _metaClassName;
            _metaClass = null;
            foreach (var field in element.Elements(FieldElementName))
            {
                var typeName = (string)field.Attribute("Type");
                var type = typeName == null ? typeof(string) : Type.GetType(typeName) ?? typeof(string);
                _fields[(string)field.Attribute("Name")] = ParseValue(type, field.Value);
            }
        }

        /// <summary>
        /// Converts an object into its XML representation: one object element with the fields.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public virtual void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            writer.WriteStartElement(ObjectElementName);
            if (_metaClassName != null)
            {
                writer.WriteAttributeString("MetaClass", _metaClassName);
            }
            foreach (DictionaryEntry entry in _fields)
            {
                if (entry.Value == null)
                {
                    continue;
                }
                writer.WriteStartElement(FieldElementName);
                writer.WriteAttributeString("Name", (string)entry.Key);
                writer.WriteAttributeString("Type", entry.Value.GetType().FullName);
                writer.WriteString(FormatValue(entry.Value));
                writer.WriteEndElement();
            }
            WriteChildXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the child collections of the object inside its object element.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected virtual void WriteChildXml(XmlWriter writer)
        {
        }

        /// <summary>
        /// Writes the items of a collection under an element with the given name.
        /// </summary>
        protected static void WriteCollectionXml(XmlWriter writer, string name, IEnumerable items)
        {
            writer.WriteStartElement(name);
            foreach (MetaStorageBase item in items)
            {
                item.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the whole element the reader stands on into a document.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected static XDocument GetXDocument(XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
            {
                return XDocument.Load(reader);
            }
            reader.MoveToContent();
            return new XDocument(XNode.ReadFrom(reader));
        }

        /// <summary>
        /// Gets the object elements held under the named collection element of the object element.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="collectionName">The collection element name.</param>
        protected static IEnumerable<XElement> GetChildElements(XDocument doc, string collectionName)
        {
            var root = doc.Root;
            var collection = root.Element(collectionName) ?? GetObjectElement(doc).Element(collectionName);
            return collection == null ? Enumerable.Empty<XElement>() : collection.Elements(ObjectElementName);
        }

        /// <summary>
        /// Gets the object element: the root itself, or the object element under a wrapping root.
        /// </summary>
        protected static XElement GetObjectElement(XDocument doc)
        {
            return doc.Root.Name.LocalName == ObjectElementName ? doc.Root : doc.Root.Element(ObjectElementName) ?? doc.Root;
        }

        private static string FormatValue(object value)
        {
            if (value is DateTime date)
            {
                return XmlConvert.ToString(date, XmlDateTimeSerializationMode.RoundtripKind);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object ParseValue(Type type, string text)
        {
            if (type == typeof(DateTime))
            {
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            }
            if (type == typeof(Guid))
            {
                return new Guid(text);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
