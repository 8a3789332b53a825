/*
 * Holds the definition of one meta class in the metadata model: its names, owner and access level,
 * data source tables, fields, validators, attributes and extensions, and it can be turned to and
 * from XML. Fields are created and deleted through CreateMetaField and DeleteMetaField inside a
 * MetaClassManagerEditScope taken from DataContext.Current.MetaModel. The specialised creators for
 * references, referenced fields, back references, cards and aggregations only build an attribute
 * set and call the general CreateMetaField. Those attributes (MetaClassName, MetaFieldName,
 * RefName and others) are what the lookup methods and GetJoinedTableList later read to relate
 * fields across classes. GetTableConfig lazily builds and caches the SQL table layout from the
 * data source and fields, and ResetTableConfig drops it. The scalar property setters feed the
 * IChangeTracking flag, which also folds in the attribute, validator and extension collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Text.RegularExpressions;

using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Contains information about Meta Class.
	/// </summary>
	[System.Serializable]
	public class MetaClass : IChangeTracking
	{

		#region Class Members

		private string _name = string.Empty;
		private string _owner = string.Empty;
		private AccessLevel _accessLevel;
		private string _friendlyName = string.Empty;
		private string _pluralName = string.Empty;
		private MetaClassDataSource _source = new MetaClassDataSource();
		/// <summary>
		/// Created in both constructors rather than here, because the collection is given this
		/// instance as its owner.
		/// </summary>
		private MetaFieldCollection _fields;
		private ValidatorCollection _validators = new ValidatorCollection();
		private AttributeCollection _attributes = new AttributeCollection();
		private MetaObjectExtensionInfoCollection _extensions = new MetaObjectExtensionInfoCollection();
		private string _titleField = string.Empty;
		/// <summary>
		/// Built lazily by GetTableConfig and set back to null by ResetTableConfig; both take a
		/// lock on this instance.
		/// </summary>
		private TableConfig _tableConfig;
		private ModuleDataStorageCollection _moduleDataStorages = new ModuleDataStorageCollection();
		/// <summary>
		/// Cache for GetBridgeFields, filled on its first call and not cleared anywhere in this
		/// class.
		/// </summary>
		private MetaField[] _bridgeFields;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaClass"/> class.
		/// </summary>
		public MetaClass()
		{
			// The parameterless constructor is the one XmlSerializer uses in XmlDeserialize.
			_fields = new MetaFieldCollection(this);
		}

		/// <summary>
		/// Sets the names straight into the backing fields instead of going through the setters, so
		/// a newly built instance does not start out marked as changed.
		/// </summary>
		public MetaClass(string name, string friendlyName)
		{
			_fields = new MetaFieldCollection(this);

			_name = name;
			_friendlyName = friendlyName;
		}

		#region Properties

		/// <summary>
		/// Falls back to the default type-name text when Name is null or empty, so unnamed
		/// instances still print something.
		/// </summary>
		public override string ToString()
		{
			if (string.IsNullOrEmpty(this.Name))
				return base.ToString();
			else
				return this._name;
		}

		/// <summary>
		/// Gets or sets the meta-class name.
		/// </summary>
		/// <value></value>
		public string Name
		{
			get { return _name; }
			set { SetChanged(); _name = value; } //override string -> always new instance
		}

		/// <summary>
		/// Gets or sets the owner.
		/// </summary>
		/// <value></value>
		public string Owner
		{
			get { return _owner; }
			set { SetChanged(); _owner = value; }
		}

		/// <summary>
		/// Gets or sets the type of the access.
		/// </summary>
		/// <value>The type of the access.</value>
		public AccessLevel AccessLevel
		{
			get { return _accessLevel; }
			set { SetChanged(); _accessLevel = value; }
		}

		/// <summary>
		/// Gets or sets the friendly name.
		/// </summary>
		/// <value></value>
		public string FriendlyName
		{
			get { return _friendlyName; }
			set { SetChanged(); _friendlyName = value; } //override string -> always new instance
		}

		/// <summary>
		/// Gets or sets the plural name.
		/// </summary>
		public string PluralName
		{
			get { return _pluralName; }
			set { SetChanged(); _pluralName = value; } //override string -> always new instance
		}

		/// <summary>
		/// Gets or sets the name of the title field.
		/// </summary>
		/// <value>The name of the title field.</value>
		public string TitleFieldName
		{
			get { return _titleField; }
			set { SetChanged(); _titleField = value; } //override string -> always new instance
		}


		/// <summary>
		/// Derived from the fields on each read, so it is kept out of the XML form.
		/// </summary>
		[XmlIgnore]
		public PrimaryKeyIdValueType PrimaryKeyType
		{
			get
			{
				PrimaryKeyIdValueType retVal = PrimaryKeyIdValueType.Unknown;

				// choose the field that is in primary key
				foreach (MetaField field in this.Fields)
				{
					// Only the first field flagged InPrimaryKey is examined, because the break
					// after the switch leaves the loop whatever its type. An integer key gives
					// Integer and a Guid key gives Guid. Any other type, or no key field at all,
					// leaves Unknown, even if a later key field is an integer.
					if (!field.InPrimaryKey)
						continue;

					switch (field.GetOriginalMetaType().McDataType)
					{
						case McDataType.Integer:
							retVal = PrimaryKeyIdValueType.Integer;
							break;
						case McDataType.Guid:
							retVal = PrimaryKeyIdValueType.Guid;
							break;
					}

					break;
				}

				return retVal;
			}
		}

		/// <summary>
		/// Gets or sets the data source.
		/// </summary>
		/// <value></value>
		public MetaClassDataSource DataSource
		{
			get { return _source; }
			// Replacing the data source does not call SetChanged and does not reset the cached
			// table config, so GetTableConfig keeps returning the old tables until
			// ResetTableConfig is called.
			set { _source = value; }
		}

		/// <summary>
		/// Gets the fields.
		/// </summary>
		/// <value></value>
		public MetaFieldCollection Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Gets the validators.
		/// </summary>
		/// <value></value>
		public ValidatorCollection Validators
		{
			get { return _validators; }
		}

		/// <summary>
		/// Gets the extensions.
		/// </summary>
		/// <value></value>
		public MetaObjectExtensionInfoCollection Extensions
		{
			get { return _extensions; }
		}

		/// <summary>
		/// Gets the module data storage collection.
		/// </summary>
		/// <value></value>
		public ModuleDataStorageCollection ModuleDataStorages
		{
			get { return _moduleDataStorages; }
		}

		/// <summary>
		/// Gets or sets the attributes.
		/// </summary>
		/// <value></value>
		public AttributeCollection Attributes
		{
			get { return _attributes; }
			// Like DataSource, this setter does not call SetChanged; change tracking then relies
			// on the new collection's own IsChanged state.
			set { _attributes = value; }  //override collection -> always new instance
		}

		/// <summary>
		/// Gets a value indicating whether this is card.
		/// </summary>
		/// <value><c>true</c> if this is card; otherwise, <c>false</c>.</value>
		public bool IsCard
		{
			get
			{
				// A class counts as a card when it carries an OwnerMetaClass attribute;
				// CreateMetaField and GetCards test for an IsCard attribute key as well or
				// instead.
				return this.Attributes.ContainsKey("OwnerMetaClass");
			}
		}

		public bool IsBridge
		{
			get
			{
				// Bridge status depends only on whether the IsBridge key is present; its value is
				// not examined.
				return this.Attributes.ContainsKey("IsBridge");
			}
		}

		/// <summary>
		/// Gets the card owner.
		/// </summary>
		/// <value>The card owner.</value>
		public MetaClass CardOwner
		{
			get
			{
				if (this.IsCard)
				{
					// The owner is looked up by name through DataContext.Current on every read, so
					// it reflects the model loaded in that context.
					string metaClassName = this.Attributes.GetValue<string>("OwnerMetaClass");
					return DataContext.Current.GetMetaClass(metaClassName);
				}
				else
					return null;
			}
		}

		#endregion

		#region Field Serialization
		/// <summary>
		/// Serializes the object's XML-serializable state to a UTF-8 string through XmlSerializer.
		/// </summary>
		public static string XmlSerialize(MetaClass item)
		{
			XmlSerializer xs = new XmlSerializer(typeof(MetaClass));

			using (MemoryStream stream = new MemoryStream(1024))
			{
				xs.Serialize(stream, item);
				stream.Flush();
				// GetBuffer returns the whole underlying array, which can be longer than the data
				// written, so the decode is bounded by stream.Length.
				return System.Text.Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
			}
		}

		/// <summary>
		/// Reverses XmlSerialize: the text is written into a memory stream as UTF-8 and read back
		/// by XmlSerializer, which builds the object through the parameterless constructor.
		/// </summary>
		public static MetaClass XmlDeserialize(string str)
		{
			XmlSerializer xs = new XmlSerializer(typeof(MetaClass));

			using (MemoryStream stream = new MemoryStream(1024))
			{
				byte[] buffer = System.Text.Encoding.UTF8.GetBytes(str);
				stream.Write(buffer, 0, buffer.Length);
				stream.Flush();
				// Writing leaves the position at the end of the stream; without the rewind to 0
				// the serializer would find nothing to read.
				stream.Position = 0;
				return (MetaClass)xs.Deserialize(stream);
			}
		}
		#endregion

		#region TableConfig

		/// <summary>
		/// Drops the cached table config so the next GetTableConfig call rebuilds it from the
		/// current data source and fields. It takes the same lock as the builder, so it cannot
		/// interleave with a build in progress.
		/// </summary>
		internal void ResetTableConfig()
		{
			lock (this)
			{
				_tableConfig = null;
			}
		}

		/// <summary>
		/// Gets the table config.
		/// </summary>
		/// <returns></returns>
		public TableConfig GetTableConfig()
		{
			// This first check runs without the lock and serves the cached config. The second
			// check inside the lock stops two threads that both saw null from each building a
			// config.
			if (_tableConfig != null)
				return _tableConfig;
			else
			{
				lock (this)
				{
					//Double-checking
					if (_tableConfig != null)
						return _tableConfig;

					// The config is built in a local variable and stored in _tableConfig only
					// after every step, so the unlocked path never hands out a half-filled object.
					TableConfig t = new TableConfig();
					t.Owner = this;

					// Table objects come from SqlContext.Current by name: first the primary table,
					// then each extended table in DataSource order.
					t.Primary = SqlContext.Current.GetTable(this.DataSource.PrimaryTable);

					//Extended tables
					foreach (string s in this.DataSource.ExtendedTables)
					{
						Table tbl = SqlContext.Current.GetTable(s);
						t.Extended.Add(tbl);
					}

					//JOIN Logic, START
					t.Joined.AddRange(this.GetJoinedTableList());
					//JOIN Logic, END

					//Init TableConfig Meta Fields
					foreach (MetaField field in this.Fields)
					{
						// Each field's type supplies a property binder, looked up by the field's
						// meta type name, which adds whatever that field needs to the config.
						MetaFieldType.GetObjectPropertyBinder(field.GetMetaType().Name).InitTableConfig(t, field);
					}

					_tableConfig = t;
					return _tableConfig;
				}
			}
		}

		/// <summary>
		/// Builds the extra joins needed to read values held outside this class's own tables. Each
		/// ReferencedField adds a column to a joined table, and each Identifier field adds its own
		/// join; other field types add nothing.
		/// </summary>
		private JoinedTable[] GetJoinedTableList()
		{
			List<JoinedTable> jointList = new List<JoinedTable>();
			foreach (MetaField field in this.Fields)
			{
				// A referenced field takes its value from the referenced class's table, exposed
				// under the field's own name as the alias.
				if (field.GetOriginalMetaType().McDataType == McDataType.ReferencedField)
				{
					// if this is the field from referenced table, then add the the list
					JoinedColumn joinedColumn = new JoinedColumn();
					joinedColumn.Alias = field.Name;
					joinedColumn.Name = field.DataSource.Columns[0];

					// MetaClassName and RefName are the attributes stored by
					// CreateReferencedField: the referenced class, and the name of the reference
					// field in this class that leads to it.
					string refObjectName = (string)field.Attributes["MetaClassName"];
					string objReferenceName = (string)field.Attributes["RefName"];

					MetaField objReferenceField = field.MetaClass.GetReferenceByName(objReferenceName);

					MetaClass refObject = DataContext.Current.GetMetaClass(refObjectName);

					// The relationship links the primary key of the referenced class's primary
					// table to the first column of the reference field, in the reference field's
					// table.
					Relationship relation = new Relationship(
						field.DataSource.Table,
						string.Empty,
						SqlContext.Current.GetTable(refObject.DataSource.PrimaryTable).PrimaryKey.Name,
						objReferenceField.DataSource.Table,
						string.Empty,
						objReferenceField.DataSource.Columns[0],
						false
						);

					// add relationship
					bool relAdded = false;
					// An existing JoinedTable is reused only when it holds this same Relationship
					// instance; otherwise a new JoinedTable with this single column is appended.
					foreach (JoinedTable jt in jointList)
					{
						if (object.ReferenceEquals(jt.Relation, relation))
						{
							relAdded = true;
							jt.Columns.Add(joinedColumn);
							break;
						}
					}

					if (!relAdded)
					{
						jointList.Add(new JoinedTable(relation, new JoinedColumn[] { joinedColumn }));
					}
				}
				else if (field.GetOriginalMetaType().McDataType == McDataType.Identifier)
				{
					JoinedColumn joinedColumn = new JoinedColumn();
					// Identifier fields join the mcmd_MetaIdentifier table on IdentifierId and
					// expose its Value column; for a field column named Code the alias becomes
					// Code_MetaIdentifier_StringValue.
					joinedColumn.Alias = string.Format(CultureInfo.InvariantCulture, "{0}_MetaIdentifier_StringValue", field.DataSource.Columns[0]);
					joinedColumn.Name = "Value";

					JoinedTable jt = new JoinedTable(
							new Relationship("mcmd_MetaIdentifier", string.Empty, new string[] { "IdentifierId" }, field.DataSource.Table, string.Empty, new string[] { field.DataSource.Columns[0] }, false),
							new JoinedColumn[] { joinedColumn }
							);

					// add relationship
					jointList.Add(jt);
				}
			}

			// Joins come out in the order of the fields that produced them.
			return jointList.ToArray();
		}
		#endregion

		#region Fields

		/// <summary>
		/// Creates the MetaField.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="friendlyName">The friendly name.</param>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="attributes">The attributes.</param>
		/// <returns></returns>
		public MetaField CreateMetaField(string name, string friendlyName, string typeName, string defaultValue, AttributeCollection attributes)
		{
			// Convenience overload that creates a non-nullable field with the given default value.
			return CreateMetaField(name, friendlyName, typeName, false, defaultValue, attributes);
		}

		/// <summary>
		/// Creates the meta field.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="friendlyName">The friendly name.</param>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="attributes">The attributes.</param>
		public MetaField CreateMetaField(string name, string friendlyName, string typeName, AttributeCollection attributes)
		{
			// Convenience overload that creates a nullable field with an empty default value.
			return CreateMetaField(name, friendlyName, typeName, true, String.Empty, attributes);
		}

		/// <summary>
		/// Creates the MetaField.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="friendlyName">The friendly name.</param>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="isNullable">if set to <c>true</c> [is nullable].</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="attributes">The attributes.</param>
		public MetaField CreateMetaField(string name, string friendlyName, string typeName, bool isNullable, string defaultValue, AttributeCollection attributes)
		{
			// Check for exceptions:
			if (name == null)
				throw new ArgumentNullException("name");

			// The name is checked with RegularExpressionValidatorIsValidName before anything in
			// the model is touched.
			if (!RegularExpressionValidatorIsValidName(name))
				throw new MetaFieldNameWithNonAlphanumericException();

			if (typeName == null)
				throw new ArgumentNullException("typeName");

			// A missing friendly name defaults to the field name, and missing attributes become an
			// empty collection.
			if (friendlyName == null)
				friendlyName = name;

			if (attributes == null)
				attributes = new AttributeCollection();

			// A duplicate name in this class is rejected before the edit scope opens, so a failure
			// here changes nothing.
			if (this.Fields.Contains(name))
				throw new MetaFieldAlreadyExistsException("Field Name already exists. Please try inputting another one.");

			// In a class marked IsCard, a new name may not repeat a field of the owner class
			// unless that owner field is in the primary key.
			if (this.Attributes.ContainsKey("IsCard"))
			{
				MetaClass owner = DataContext.Current.GetMetaClass(this.Attributes.GetValue<string>("OwnerMetaClass"));
				if (owner.Fields.Contains(name) && !owner.Fields[name].DataSource.InPrimaryKey)
					throw new MetaFieldAlreadyExistsException();
			}

			// All model changes below happen inside one edit scope and are committed by
			// SaveChanges at the end; an exception before then skips SaveChanges.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				//Create meta field
				MetaField field = new MetaField(name, friendlyName);
				// Owner and AccessLevel come from whichever edit scope is current at this moment,
				// which may be an outer scope opened by a caller.
				field.Owner = MetaClassManagerEditScope.Current.Owner;
				field.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;
				field.TypeName = typeName;
				field.IsNullable = isNullable;
				// The default attributes registered for the type are added first, then the
				// caller's attributes.
				field.Attributes.AddRange(DataContext.Current.MetaModel.RegisteredTypes[typeName].Attributes);
				field.Attributes.AddRange(attributes);
				field.DefaultValue = defaultValue;

				//Raiase MetaFieldCreating event
				DataContext.Current.MetaModel.RaiseMetaFieldCreating(this, field);

				// Add the value
				this.Fields.Add(field);

				// The creating event fires before the field joins Fields. The type's installer, if
				// one is registered, assigns the data source and validators only after the field
				// has joined, and the created event comes last.
				IMetaFieldInstaller installer = MetaFieldType.GetInstaller(typeName);
				if (installer != null)
				{
					installer.AssignDataSource(field);
					installer.AssignValidators(field);
				}

				//Raiase MetaFieldCreated event
				DataContext.Current.MetaModel.RaiseMetaFieldCreated(this, field);

				scope.SaveChanges();

				return field;
			}
		}

		/// <summary>
		/// Adapter method that is used to create a new field by copying an existing field. Used when copying class between filesets.
		/// </summary>
		/// <param name="srcMetaField">The source meta field.</param>
		/// <returns></returns>
		public MetaField CreateMetaField(MetaField srcMetaField)
		{
			if (srcMetaField == null)
				throw new ArgumentNullException("srcMetaField");

			// Dispatches on the kind of the source field and rebuilds it through the matching
			// specialised creator, so companion fields and attributes are set up as for a new
			// field. The checks run in order, so a field matching several kinds takes the first
			// branch.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				MetaField retVal = null;
				if (srcMetaField.IsReference)
				{
					// The last two characters of the source name are dropped before
					// CreateReference passes the name through MetaClassManager.GetPrimaryKeyName
					// again; for example, ContactId becomes Contact.
					string fldName = srcMetaField.Name.Substring(0, srcMetaField.Name.Length - 2);

					MetaField fld = this.CreateReference(
						srcMetaField.ReferenceToMetaClass,
						fldName,
						srcMetaField.FriendlyName,
						srcMetaField.IsNullable,
						srcMetaField.Attributes.GetValue<bool>("CascadeDelete", false)
						);

					// Source attributes that CreateReference did not already set are copied over,
					// so values set by the creator take priority.
					InnerCopyNewAttributes(srcMetaField.Attributes, fld.Attributes);

					retVal = fld;
				}
				else if (srcMetaField.IsReferencedField)
				{
					// Get attribute values
					string refName = srcMetaField.Attributes.GetValue<string>("RefName"); // referenceFieldName
					string metaClassName = srcMetaField.Attributes.GetValue<string>("MetaClassName");  // referencedClassName
					string metaFieldName = srcMetaField.Attributes.GetValue<string>("MetaFieldName");  // referencedFieldName
					// The attribute values stored by CreateReferencedField give the reference, the
					// target class and the target field. The reference is looked up in this
					// class's Fields, so it must be copied before this field.
					MetaField fld = this.CreateReferencedField(refName, metaClassName, metaFieldName, srcMetaField.Name, srcMetaField.FriendlyName);

					InnerCopyNewAttributes(srcMetaField.Attributes, fld.Attributes);

					retVal = fld;
				}
				else if (srcMetaField.IsBackReference)
				{
					// The back reference is tied to the same referencing class and field as the
					// source, through its MetaFieldName attribute.
					MetaField fld = this.CreateBackReference(srcMetaField.ReferenceToMetaClassName, srcMetaField.Attributes.GetValue<string>("MetaFieldName"), srcMetaField.Name, srcMetaField.FriendlyName);

					InnerCopyNewAttributes(srcMetaField.Attributes, fld.Attributes);

					retVal = fld;
				}
				else if (srcMetaField.GetMetaType().McDataType == McDataType.Aggregation)
				{
					string metaClassName = srcMetaField.Attributes.GetValue<string>("MetaClassName"); // referencedClassName
					string aggrRefFriendlyName = srcMetaField.Attributes.GetValue<string>("AggrRefFriendlyName", string.Empty);
					string aggrDefFriendlyName = srcMetaField.Attributes.GetValue<string>("AggrDefaultFriendlyName", string.Empty);

					// Rebuilding the aggregation also adds its companion fields to the child
					// class, using the friendly names the source recorded.
					MetaField fld = this.CreateAggregation(metaClassName, srcMetaField.Name, srcMetaField.FriendlyName, aggrRefFriendlyName, aggrDefFriendlyName);

					InnerCopyNewAttributes(srcMetaField.Attributes, fld.Attributes);

					retVal = fld;
				}
				else if (srcMetaField.GetMetaType().McDataType == McDataType.Card)
				{
					// CreateCardField throws if this class already has a card field.
					MetaField fld = this.CreateCardField(srcMetaField.Name, srcMetaField.FriendlyName, srcMetaField.IsNullable);

					InnerCopyNewAttributes(srcMetaField.Attributes, fld.Attributes);

					retVal = fld;
				}
				else
				{
					// Plain fields are rebuilt with all source attributes passed in directly, so
					// no separate attribute copy is needed.
					retVal = this.CreateMetaField(srcMetaField.Name, srcMetaField.FriendlyName, srcMetaField.TypeName, srcMetaField.IsNullable, srcMetaField.DefaultValue, srcMetaField.Attributes);
				}

				scope.SaveChanges();
				return retVal;
			}
		}

		/// <summary>
		/// Copies each key from srcAttr that destAttr lacks and leaves existing keys untouched.
		/// With source keys A and B and destination key B, only A is copied, and B keeps its
		/// destination value.
		/// </summary>
		private static void InnerCopyNewAttributes(AttributeCollection srcAttr, AttributeCollection destAttr)
		{
			for (int i = 0; i < srcAttr.Count; i++)
			{
				string key = srcAttr.GetKey(i);
				if (!destAttr.ContainsKey(key))
				{
					destAttr.Add(key, srcAttr.GetValue(i));
				}
			}
		}

		/// <summary>
		/// Used by CreateMetaField to check field names; a new Regex is built on every call.
		/// </summary>
		public static bool RegularExpressionValidatorIsValidName(string name)
		{
			// The pattern accepts ASCII letters, digits, underscore and the comma character
			// (commas inside square brackets are literal), with no length limit.
			Regex regex = new Regex("^[a-z,A-Z,_,0-9]*$");

			if (regex.IsMatch(name))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Deletes the meta field.
		/// </summary>
		/// <param name="Name">The name.</param>
		public void DeleteMetaField(string Name)
		{
			// An unknown name is ignored silently; only null throws.
			if (Name == null)
				throw new ArgumentNullException("Name");

			if (this.Fields.Contains(Name))
				this.DeleteMetaField(this.Fields[Name]);
		}

		/// <summary>
		/// Deletes the meta field.
		/// </summary>
		/// <param name="field">The field.</param>
		public void DeleteMetaField(MetaField field)
		{
			if (field == null)
				throw new ArgumentNullException("field");

			//Before deleting, check if referenced (by Referenced Field)

			foreach (MetaClass metaClass in DataContext.Current.MetaModel.MetaClasses)
			{
				// Deletion is refused when any other class has a ReferencedField whose
				// MetaClassName and MetaFieldName point at this field; referenced fields in the
				// field's own class are skipped by this check.
				if (object.ReferenceEquals(metaClass, field.MetaClass))
					continue;

				foreach (MetaField someField in metaClass.Fields)
				{
					if (someField.GetOriginalMetaType().McDataType != McDataType.ReferencedField)
						continue;

					string refMetaClassName = (string)someField.Attributes["MetaClassName"];

					if ((string)someField.Attributes["MetaFieldName"] == field.Name && refMetaClassName == field.MetaClass.Name)
						throw new MetaFieldReferencedException(metaClass);
				}
			}

			// Once the check passes, all removal steps run in one edit scope and are committed
			// together by SaveChanges.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				//Remove view fields
				foreach (MetaView view in DataContext.Current.MetaModel.GetMetaViews(this))
				{
					// The field is first removed from the available fields of every view on this
					// class.
					view.AvailableFields.Remove(field);
				}

				if (field.GetMetaType().McDataType == McDataType.Reference)
				{
					// When a reference is deleted, this class also loses every referenced field
					// that leads to the same target class. These are matched by target class name,
					// not by RefName.
					string refMetaClassName = field.ReferenceToMetaClassName;

					//Remove "Referenced" fields from current class
					for (int i = this.Fields.Count - 1; i >= 0; i--)
					{
						// The loop runs backwards so RemoveAt does not shift entries that are
						// still to be visited.
						if (this.Fields[i].GetOriginalMetaType().McDataType == McDataType.ReferencedField && this.Fields[i].ReferenceToMetaClassName == refMetaClassName)
							this.Fields.RemoveAt(i);
					}

					//Remove "BackReference" fields
					foreach (MetaClass metaClass in DataContext.Current.MetaModel.MetaClasses)
					{
						// Every class holding a back reference for this reference loses it through
						// a recursive DeleteMetaField call.
						MetaField br = metaClass.GetBackReference(field);
						if (br != null)
							metaClass.DeleteMetaField(br);
					}
				}

				if (field.GetMetaType().McDataType == McDataType.Aggregation)
				{
					// An aggregation also removes the two companion fields that CreateAggregation
					// put in the element class, found by names derived from this class; the
					// name-based overload ignores names that are not present.
					MetaClass elementMetaClass = AggregationUtil.GetElementMetaClass(field);
					elementMetaClass.DeleteMetaField(AggregationUtil.GetContainerReferenceIdFieldName(this));
					elementMetaClass.DeleteMetaField(AggregationUtil.GetIsDefaultElementFieldName(this));
				}

				//Raiase MetaFieldDeleting event
				DataContext.Current.MetaModel.RaiseMetaFieldDeleting(this, field);

				// The deleting event fires while the field is still in Fields. The installer then
				// removes validators before the data source, and the deleted event comes last.
				this.Fields.Remove(field);

				IMetaFieldInstaller installer = MetaFieldType.GetInstaller(field.TypeName);
				if (installer != null)
				{
					installer.RemoveValidators(this, field);
					installer.RemoveDataSource(this, field);
				}

				//Raiase MetaFieldDeleted event
				DataContext.Current.MetaModel.RaiseMetaFieldDeleted(this, field);

				scope.SaveChanges();
			}
		}
		#endregion

        #region Reference fields

        /// <summary>
        /// Gets the references.
        /// </summary>
        /// <returns></returns>
        public MetaField[] GetReferences()
        {
            // Collects every field whose original meta type is Reference, in Fields order.
            List<MetaField> list = new List<MetaField>();

            foreach (MetaField field in this.Fields)
            {
                if (field.GetOriginalMetaType().McDataType == McDataType.Reference)
                    list.Add(field);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Same as GetReferences, narrowed to references whose target class name equals
        /// metaClassName exactly.
        /// </summary>
        public MetaField[] GetReferences(string metaClassName)
        {
            List<MetaField> list = new List<MetaField>();

            foreach (MetaField field in this.Fields)
            {
				if (field.GetOriginalMetaType().McDataType == McDataType.Reference && field.ReferenceToMetaClassName == metaClassName)
                    list.Add(field);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Gets the MetaField by reference name.
        /// </summary>
        /// <param name="referenceName">Name of the reference.</param>
        /// <returns></returns>
        public MetaField GetReferenceByName(string referenceName)
        {
            // Returns the first Reference field with exactly this name, or null; a field of
            // another type with that name is not returned.
            if (referenceName == null)
                throw new ArgumentNullException("referenceName");

            foreach (MetaField field in this.Fields)
            {
				if (field.GetOriginalMetaType().McDataType == McDataType.Reference && field.Name == referenceName)
                    return field;
            }


            return null;
        }

        /// <summary>
        /// Creates the reference.
        /// </summary>
        /// <param name="parentMetaClass">The parent meta class.</param>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">The friendly name.</param>
        /// <returns></returns>
        public MetaField CreateReference(MetaClass parentMetaClass, string name, string friendlyName, bool isNullable, bool cascadeDelete)
        {
            if (parentMetaClass == null)
                throw new ArgumentNullException("parentMetaClass");

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            {
                // The target is recorded by name in MetaClassName. CascadeDelete is added only
                // when requested, so its absence means false, which matches the default read in
                // the copy overload of CreateMetaField.
                AttributeCollection attributes = new AttributeCollection();

                attributes.Add("MetaClassName", parentMetaClass.Name);
                if (cascadeDelete)
                {
                    //Checked at save
                    attributes.Add("CascadeDelete", true);
                }

                // The stored field name is the result of MetaClassManager.GetPrimaryKeyName(name),
                // not name itself, and the field type is Reference.
                MetaField field = this.CreateMetaField(MetaClassManager.GetPrimaryKeyName(name), friendlyName, "Reference", isNullable, String.Empty, attributes);

                scope.SaveChanges();

                return field;
            }
        }

        /// <summary>
        /// Creates the reference.
        /// </summary>
        /// <param name="parentMetaClass">The parent meta class.</param>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">The friendly name.</param>
        /// <returns></returns>
        public MetaField CreateReference(MetaClass parentMetaClass, string name, string friendlyName, bool isNullable)
        {
            // Overload that creates the reference without cascade delete.
            return CreateReference(parentMetaClass, name, friendlyName, isNullable, false);
        }

        public MetaField CreateReference(string metaClassName, string name, string friendlyName, bool isNullable)
        {
            if (metaClassName == null)
                throw new ArgumentNullException("metaClassName");

            // Resolves the target class by name through DataContext.Current and delegates.
            MetaClass parentMetaClass = DataContext.Current.GetMetaClass(metaClassName);

            return CreateReference(parentMetaClass, name, friendlyName, isNullable);
        }
        #endregion

        public MetaField CreateReference(string metaClassName, string name, string friendlyName, bool isNullable, bool cascadeDelete)
        {
            if (metaClassName == null)
                throw new ArgumentNullException("metaClassName");

            // Same as the previous overload, but passes cascadeDelete on.
            MetaClass parentMetaClass = DataContext.Current.GetMetaClass(metaClassName);

            return CreateReference(parentMetaClass, name, friendlyName, isNullable, cascadeDelete);
        }

        #region Referenced Fields

        /// <summary>
        /// Gets the meta field by referenced field by reference name.
        /// </summary>
        /// <param name="referenceName">Name of the reference.</param>
        /// <returns></returns>
        public MetaField[] GetReferencedFields(string referenceName)
        {
            // Returns the referenced fields that go through the reference named referenceName,
            // matched on the RefName attribute.
            List<MetaField> retVal = new List<MetaField>();

            foreach (MetaField field in this.Fields)
            {
                if (field.IsReferencedField && referenceName == (string)field.Attributes["RefName"])
                    retVal.Add(field);
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Creates the referenced field.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="referencedField">The referenced field.</param>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">The friendly name.</param>
        /// <returns></returns>
        public MetaField CreateReferencedField(MetaField reference, MetaField referencedField, string name, string friendlyName)
        {
            // A missing reference and a field that is not of the Reference type are both rejected
            // with ArgumentNullException.
            if (reference == null || reference.GetMetaType().McDataType != McDataType.Reference)
                throw new ArgumentNullException("reference");

            if (referencedField == null)
                throw new ArgumentNullException("referencedField");

            if (name == null)
                throw new ArgumentNullException("name");

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            {
                // These three attributes are what GetJoinedTableList, DeleteMetaField and
                // GetReferencedFields read later; the new field is created non-nullable.
                AttributeCollection attributes = new AttributeCollection();

                attributes.Add("MetaClassName", referencedField.MetaClass.Name);
                attributes.Add("MetaFieldName", referencedField.Name);
                attributes.Add("RefName", reference.Name);

                MetaField field = this.CreateMetaField(
                    name,
                    friendlyName,
                    "ReferencedField",
                    false,
                    String.Empty,
                    attributes
                );

                scope.SaveChanges();

                return field;
            }
        }

        public MetaField CreateReferencedField(string referenceFieldName, string referencedClassName, string referencedFieldName, string name, string friendlyName)
        {
            // Looks up the reference in this class and the target field in the named class by
            // name, then delegates.
            MetaClass refMetaClass = DataContext.Current.GetMetaClass(referencedClassName);

            return CreateReferencedField(this.Fields[referenceFieldName], refMetaClass.Fields[referencedFieldName], name, friendlyName);
        }
        #endregion

        #region BackReference

        /// <summary>
        /// Finds reference to MetaClass, but ReferencedField haven't been created yet
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <returns></returns>
        public static MetaField[] FindReferencesWithoutBack(MetaClass metaClass)
        {
            // Scans every other class for Reference fields whose MetaClassName attribute names
            // metaClass, and keeps those that have no matching back reference in metaClass;
            // self-references are never returned.
            List<MetaField> refFieldList = new List<MetaField>();
            //Select all metaFields that references current meta class
            foreach (MetaClass someClass in DataContext.Current.MetaModel.MetaClasses)
            {
                if (object.ReferenceEquals(someClass, metaClass))
                    continue;

                foreach (MetaField someMetaField in someClass.Fields)
                {
                    if (someMetaField.GetOriginalMetaType().McDataType != McDataType.Reference || ((string)someMetaField.Attributes["MetaClassName"]) != metaClass.Name)
                        continue;

                    if (metaClass.GetBackReference(someMetaField) == null)
                        refFieldList.Add(someMetaField);
                }
            }
            return refFieldList.ToArray();
        }

        public MetaField[] FindReferencesTo()
        {
            // Instance shortcut that leaves out references from this class to itself.
            return FindReferencesTo(false);
        }

        public MetaField[] FindReferencesTo(bool includeCurrent)
        {
            return FindReferencesTo(this, includeCurrent);
        }

        public static MetaField[] FindReferencesTo(string metaClassName)
        {
            return FindReferencesTo(metaClassName, false);
        }

        public static MetaField[] FindReferencesTo(string metaClassName, bool includeCurrent)
        {
            if (metaClassName == null)
                throw new ArgumentNullException("metaClassName");

            // Resolves the class by name through DataContext.Current before searching.
            MetaClass metaClass = DataContext.Current.GetMetaClass(metaClassName);

            return FindReferencesTo(metaClass, includeCurrent);
        }

        public static MetaField[] FindReferencesTo(MetaClass metaClass)
        {
            return FindReferencesTo(metaClass, false);
        }

        /// <summary>
        /// Unlike FindReferencesWithoutBack, this matches the target by comparing MetaClass
        /// instances, not names; includeCurrent decides whether metaClass's references to itself
        /// are included.
        /// </summary>
        public static MetaField[] FindReferencesTo(MetaClass metaClass, bool includeCurrent)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            List<MetaField> retVal = new List<MetaField>();

            foreach (MetaClass someClass in DataContext.Current.MetaModel.MetaClasses)
            {
                if ((object.ReferenceEquals(someClass, metaClass)) & !includeCurrent)
                    continue;

                foreach (MetaField someMetaField in someClass.Fields)
                {
					if (someMetaField.GetOriginalMetaType().McDataType != McDataType.Reference)
                        continue;

                    if (object.ReferenceEquals(someMetaField.ReferenceToMetaClass, metaClass))
                    {
                        retVal.Add(someMetaField);
                    }
                }
            }
            return retVal.ToArray();
        }

        /// <summary>
        /// Finds Meta Class references that don't have Backwards ref.
        /// </summary>
        /// <returns></returns>
        public MetaField[] FindReferencesWithoutBack()
        {
            return FindReferencesWithoutBack(this);
        }

        /// <summary>
        /// Gets the back references.
        /// </summary>
        /// <returns></returns>
        public MetaField[] GetBackReferences()
        {
            // Collects every BackReference field of this class, in Fields order.
            List<MetaField> retVal = new List<MetaField>();

            foreach (MetaField field in this.Fields)
            {
                if (field.GetOriginalMetaType().McDataType == McDataType.BackReference)
                    retVal.Add(field);
            }

            return retVal.ToArray();
        }

        public MetaField[] GetBackReferences(string metaClassName)
        {
            List<MetaField> retVal = new List<MetaField>();

            foreach (MetaField field in this.Fields)
            {
                // Keeps only back references whose MetaClassName attribute equals metaClassName,
                // that is, those created for a reference held by that class.
                if (field.GetOriginalMetaType().McDataType == McDataType.BackReference && field.Attributes["MetaClassName"].ToString() == metaClassName)
                    retVal.Add(field);
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Gets the back reference for the the other field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public MetaField GetBackReference(MetaField field)
        {
            // Only Reference fields have back references, so any other field throws
            // ArgumentException. The lookup uses the reference's class name and field name.
            if (field.GetOriginalMetaType().McDataType != McDataType.Reference)
                throw new ArgumentException("Meta field should be reference");

            return GetBackReference(field.MetaClass.Name, field.Name);
        }

        /// <summary>
        /// Gets the back reference for the the other field.
        /// </summary>
        /// <param name="metaClassName">Field meta class name.</param>
        /// <param name="metaFieldName">Field name.</param>
        /// <returns></returns>
        public MetaField GetBackReference(string metaClassName, string metaFieldName)
        {
            foreach (MetaField metaField in this.Fields)
            {
                // Returns the first back reference whose MetaClassName and MetaFieldName
                // attributes match, or null; these are the two attributes CreateBackReference
                // stores.
                if (metaField.GetOriginalMetaType().McDataType == McDataType.BackReference && metaField.Attributes["MetaClassName"].ToString() == metaClassName && metaField.Attributes["MetaFieldName"].ToString() == metaFieldName)
                    return metaField;
            }

            return null;
        }

        /// <summary>
        /// Gets the back reference by name.
        /// </summary>
        /// <param name="referenceName">Name of the reference.</param>
        /// <returns></returns>
        public MetaField GetBackReferenceByName(string referenceName)
        {
            if (referenceName == null)
                throw new ArgumentNullException("referenceName");

            foreach (MetaField field in this.Fields)
            {
                // Returns the first BackReference field with exactly this name, or null.
                if (field.GetOriginalMetaType().McDataType == McDataType.BackReference && field.Name == referenceName)
                    return field;
            }


            return null;
        }

        /// <summary>
        /// Creates the back reference.
        /// </summary>
        /// <param name="refMetaClassName">Name of the referencing meta class.</param>
        /// <param name="refMetaFieldName">Name of the referencing meta field.</param>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">The friendly name.</param>
        /// <returns></returns>
        public MetaField CreateBackReference(string refMetaClassName, string refMetaFieldName, string name, string friendlyName)
        {
            if (refMetaClassName == null)
                throw new ArgumentNullException("refMetaClassName");

            if (refMetaFieldName == null)
                throw new ArgumentNullException("refMetaFieldName");

            // Looks up the referencing field by class name and field name; a null result becomes
            // an ArgumentException naming both.
            MetaField refMetaField = DataContext.Current.GetMetaClass(refMetaClassName).Fields[refMetaFieldName];
            if (refMetaField == null)
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Unknown meta field name '{0}'.'{1}'.", refMetaClassName, refMetaFieldName), "refMetaClassName");

            return CreateBackReference(refMetaField, name, friendlyName);
        }

        /// <summary>
        /// Creates the back reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">The friendly name.</param>
        /// <returns></returns>
        public MetaField CreateBackReference(MetaField reference, string name, string friendlyName)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (friendlyName == null)
                friendlyName = name;

            if (reference == null)
                throw new ArgumentNullException("reference");

            // The reference must be of type Reference and must target this class by name; a
            // reference to Contact, for example, can only get its back reference on the class
            // named Contact.
            if (reference.GetMetaType().McDataType != McDataType.Reference || reference.ReferenceToMetaClassName != this.Name)
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Can not create a back reference. Meta Field '{0}'.'{1}' is not reference to Meta Class '{2}'.", reference.MetaClass.Name, reference.Name, this.Name), "reference");

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            {
                AttributeCollection attributes = new AttributeCollection();

                // These attributes tie the back reference to its reference; GetBackReference and
                // FindReferencesWithoutBack match on them.
                attributes.Add("MetaClassName", reference.MetaClass.Name);
                attributes.Add("MetaFieldName", reference.Name);

                //New field will be nullable because it can be null if MetaObject1 ref is null
                MetaField field = this.CreateMetaField(name, friendlyName, "BackReference", true, String.Empty, attributes);

                scope.SaveChanges();

                return field;
            }
        }
        #endregion

        #region Cards
        /// <summary>
        /// Gets a value indicating whether this instance supports cards.
        /// </summary>
        /// <value><c>true</c> if this instance supports cards; otherwise, <c>false</c>.</value>
        public bool SupportsCards
        {
            get
            {
                foreach (MetaField field in this.Fields)
                {
					// True as soon as one field of original type Card exists.
					if (field.GetOriginalMetaType().McDataType == McDataType.Card)
                        return true;
                }

                return false;
            }
        }

        public MetaField GetCardField()
        {
			foreach (MetaField field in this.Fields)
			{
				// Returns the first card field, or null when the class has none.
				if (field.GetOriginalMetaType().McDataType == McDataType.Card)
					return field;
			}

			return null;
        }

        /// <summary>
        /// Gets the cards.
        /// </summary>
        /// <returns></returns>
        public MetaClass[] GetCards()
        {
            if (!this.SupportsCards)
                return new MetaClass[] { };

            List<MetaClass> classes = new List<MetaClass>();
            // Cards are listed only when exactly one card field exists. A listed class must carry
            // both IsCard and OwnerMetaClass, and its owner name must equal this class's Name.
            if (this.Fields.GetByOriginalDataType(McDataType.Card).Length == 1)
            {
                foreach (MetaClass metaClass in DataContext.Current.MetaModel.MetaClasses)
                {
                    if (metaClass.Attributes.ContainsKey("IsCard") && metaClass.Attributes.ContainsKey("OwnerMetaClass") &&
                        metaClass.Attributes.GetValue<string>("OwnerMetaClass") == this.Name)
                        classes.Add(metaClass);
                }
            }

            return classes.ToArray();
        }

        public MetaField CreateCardField(string name, string friendly, bool isNullable)
        {
            // Only one card field can be created this way: a second attempt throws MetaException
            // before any change is made.
            if (this.SupportsCards)
                throw new MetaException("Meta class already supports cards.");

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            {
                AttributeCollection attributes = new AttributeCollection();

                // The card field gets no attributes beyond the type's registered defaults.
                MetaField field = this.CreateMetaField(name, friendly, "Card", isNullable, String.Empty, attributes);

                scope.SaveChanges();

                return field;
            }
        }
        #endregion

        #region Bridging
        /// <summary>
        /// Gets the reference fields that are part of bridge.
        /// </summary>
        /// <value></value>
        public MetaField[] GetBridgeFields()
        {
            // Computed once and cached in _bridgeFields; later calls return the same array.
            if (_bridgeFields == null)
            {
                List<MetaField> list = new List<MetaField>(2);

                // A bridge class yields its Reference fields named by the BridgeRef1Name and
                // BridgeRef2Name attributes, at most two, in Fields order; a class without
                // IsBridge gets an empty array.
                if (this.Attributes.ContainsKey("IsBridge"))
                {
                    string ref1 = (string)this.Attributes["BridgeRef1Name"];
                    string ref2 = (string)this.Attributes["BridgeRef2Name"];

                    foreach (MetaField field in this.Fields.GetByDataType(McDataType.Reference))
                    {
                        if (field.Name == ref1 || field.Name == ref2)
                        {
                            list.Add(field);
                            if (list.Count == 2)
                                break;
                        }
                    }
                }

                _bridgeFields = list.ToArray();
            }

            return _bridgeFields;
        }
        #endregion
        #region Links

        public MetaField[] GetLinks()
        {
            List<MetaField> list = new List<MetaField>();

            foreach (MetaField field in this.Fields)
            {
                // Collects every field whose original meta type is Link, in Fields order.
                if (field.GetOriginalMetaType().McDataType == McDataType.Link)
                    list.Add(field);
            }

            return list.ToArray();
        }

        #endregion

        #region Aggregations
        public MetaField CreateAggregation(string childMetaClassName, string name, string friendlyName, string elementContainerRefFieldFriendlyName, string defaultElementFieldFriendlyName)
        {
            if (childMetaClassName == null)
                throw new ArgumentNullException("childMetaClassName");

            // Resolves the child class by name and delegates.
            return CreateAggregation(DataContext.Current.GetMetaClass(childMetaClassName), name, friendlyName, elementContainerRefFieldFriendlyName, defaultElementFieldFriendlyName);
        }

        public MetaField CreateAggregation(
            MetaClass childMetaClass,
            string name,
            string friendlyName,
            string elementContainerRefFieldFriendlyName,
            string defaultElementFieldFriendlyName)
        {
            if (childMetaClass == null)
                throw new ArgumentNullException("childMetaClass");

            if (name == null)
                throw new ArgumentNullException("name");

            if (friendlyName == null)
                throw new ArgumentNullException("friendlyName");

            if (elementContainerRefFieldFriendlyName == null)
                throw new ArgumentNullException("elementContainerRefFieldFriendlyName");

            if (defaultElementFieldFriendlyName == null)
                throw new ArgumentNullException("defaultElementFieldFriendlyName");

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            {
                // The companion fields are added to the child class through a MetaFieldBuilder and
                // committed by builder.SaveChanges before the aggregation field itself is created.
                using (MetaFieldBuilder builder = new MetaFieldBuilder(childMetaClass))
                {
                    // The child class gets a reference back to this class, named from this class
                    // by AggregationUtil; DeleteMetaField later removes it by the matching id
                    // field name.
                    MetaField containerRef = builder.CreateReference(
                        AggregationUtil.GetContainerReferenceFieldName(this),
                        elementContainerRefFieldFriendlyName,
                        true,
                        this.Name,
                        false
                        );

                    // Both companion fields are flagged IsAggregation and marked neither Creatable
                    // nor Deletable.
                    containerRef.Attributes.Add("IsAggregation", true);
                    containerRef.Attributes.Add("Creatable", false);
                    containerRef.Attributes.Add("Deletable", false);

                    // A boolean field, also named from this class, marks the default element.
                    MetaField defaultField = builder.CreateCheckBoxBoolean(
                        AggregationUtil.GetIsDefaultElementFieldName(this),
                        defaultElementFieldFriendlyName,
                        false,
                        false,
                        string.Empty,
                        false
                        );
                    defaultField.Attributes.Add("IsAggregation", true);
                    defaultField.Attributes.Add("Creatable", false);
                    defaultField.Attributes.Add("Deletable", false);

                    builder.SaveChanges();
                }


                AttributeCollection attributes = new AttributeCollection();

                // The child class name and both friendly names are recorded so that the copy
                // overload of CreateMetaField can rebuild the aggregation.
                attributes.Add("MetaClassName", childMetaClass.Name);
                attributes.Add("AggrRefFriendlyName", elementContainerRefFieldFriendlyName);
                attributes.Add("AggrDefaultFriendlyName", defaultElementFieldFriendlyName);

                MetaField field = this.CreateMetaField(
                    name,
                    friendlyName,
                    "Aggregation",
                    false,
                    String.Empty,
                    attributes
                );

                scope.SaveChanges();

                return field;
            }
        }
        #endregion

		#region IChangeTracking Members

		/// <summary>
		/// Set by the scalar property setters. IsChanged also reads the attribute, validator and
		/// extension collections, but not Fields, DataSource or ModuleDataStorages.
		/// </summary>
		private bool _isChanged;
		private void SetChanged()
		{
			_isChanged = true;
		}

		bool IChangeTracking.IsChanged
		{
			get
			{
				return _isChanged || ((IChangeTracking)_attributes).IsChanged || ((IChangeTracking)_validators).IsChanged || ((IChangeTracking)_extensions).IsChanged;

			}
		}

		void IChangeTracking.AcceptChanges()
		{
			// Clears this instance's flag and then the state of each tracked collection, so all
			// four sources that IsChanged reads are reset together.
			_isChanged = false;

			((IChangeTracking)_attributes).AcceptChanges();
			((IChangeTracking)_validators).AcceptChanges();
			((IChangeTracking)_extensions).AcceptChanges();
		}



        /// <summary>
        /// Gets the name of the primary key field stored in the meta class
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyFieldName()
        {
            // Returns the name of the first field whose data source is in the primary key, or null
            // if there is none; unlike PrimaryKeyType, it reads DataSource.InPrimaryKey rather
            // than the field's own InPrimaryKey.
            foreach (MetaField metaField in Fields)
            {
                if (metaField.DataSource.InPrimaryKey)
                    return metaField.Name;
            }
            return null;
        }


		#endregion
	}

}
