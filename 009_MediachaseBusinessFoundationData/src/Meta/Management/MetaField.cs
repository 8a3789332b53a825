#region Using Directives

using System;
using System.Xml.Serialization;

#endregion

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <SUMMARY>
	/// Meta field management class.
	/// </SUMMARY>
	[Serializable()]
	public class MetaField : IChangeTracking
	{
		#region Class Variables
		private MetaClass _mc;
		private AccessLevel _accessLevel;
		private string _name=String.Empty;
		private string _owner = String.Empty;
		private string _fn=String.Empty;
		private MetaFieldDataSource _dataSource=new MetaFieldDataSource();
		private string _typeName=String.Empty;
		private bool _readOnly=false;
		private bool _nullable=false;
		private string _defaultValue = String.Empty;
		private AttributeCollection _attributes=new AttributeCollection();
		private MetaFieldType _originalMetaType;
		[NonSerialized]
		private MetaLinkInformation _linkInfo;
		private MetaFieldType _metaFieldType;
		private bool? _IsReferencedField;

		private bool _isChanged;

		#endregion

		#region Ctor
		/// <SUMMARY>
		/// Initializes a new instance of the <see cref="MetaField"/> class.
		/// </SUMMARY>
		public MetaField()
		{
		}

		/// <summary>
		/// The name must pass MetaClass's name validator; otherwise
		/// MetaFieldNameWithNonAlphanumericException is thrown.
		/// </summary>
		public MetaField(string name, string friendlyName)
		{
			if (!MetaClass.RegularExpressionValidatorIsValidName(name))
				throw new MetaFieldNameWithNonAlphanumericException();

			_name = name;
			_fn = friendlyName;
		}
		#endregion

		#region ToString
		public override string ToString()
		{
			// Falls back to the default type name until the field has a name and belongs to a
			// named class, for example "Contact.FirstName".
			if (String.IsNullOrEmpty(Name) || MetaClass == null || String.IsNullOrEmpty(MetaClass.Name))
				return base.ToString();
			else
				return MetaClass.Name + "." + Name;
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public MetaClass MetaClass
		{
			get { return this._mc; }
			internal set { this._mc = value; }
		}

		/// <SUMMARY>
		/// Gets or sets the name of the field.
		/// </SUMMARY>
		/// <VALUE>Field name.</VALUE>
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				SetChanged();
				this._name = value;
			}
		}

		public string Owner
		{
			get
			{
				return this._owner;
			}
			set
			{
				SetChanged();
				this._owner = value;
			}
		}

		public AccessLevel AccessLevel
		{
			get
			{
				return this._accessLevel;
			}
			set
			{
				SetChanged();
				this._accessLevel = value;
			}
		}

		/// <SUMMARY>
		/// Gets or sets the friendly name of the meta field.
		/// </SUMMARY>
		/// <VALUE>Friendly name.</VALUE>
		public string FriendlyName
		{
			get
			{
				return this._fn;
			}
			set
			{
				SetChanged();
				this._fn = value;
			}
		}

		/// <SUMMARY>
		/// Gets or sets the data source for the meta field.
		/// </SUMMARY>
		/// <VALUE>Data source</VALUE>
		public MetaFieldDataSource DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				_dataSource = value;
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is a part of the primary key.
		/// </SUMMARY>
		/// <VALUE>True or False</VALUE>
		[XmlIgnore]
		public bool InPrimaryKey
		{
			get
			{
				if (DataSource != null && DataSource.InPrimaryKey)
					return true;

				return false;
			}

		}

		/// <SUMMARY>
		/// Gets or sets the name of the type.
		/// </SUMMARY>
		/// <VALUE>Name of the type.</VALUE>
		public string TypeName
		{
			get
			{
				return this._typeName;
			}
			set
			{
				SetChanged();
				this._typeName = value;
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is read only.
		/// </SUMMARY>
		/// <VALUE>True or False.</VALUE>
		public bool ReadOnly
		{
			get
			{
				return this._readOnly;
			}
			set
			{
				SetChanged();
				this._readOnly = value;
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is nullable.
		/// </SUMMARY>
		/// <VALUE>True or False</VALUE>
		public bool IsNullable
		{
			get
			{
				return this._nullable;
			}
			set
			{
				SetChanged();
				this._nullable = value;
			}
		}

		/// <SUMMARY>
		/// Gets or sets the default value.
		/// </SUMMARY>
		/// <VALUE>Default value.</VALUE>
		public string DefaultValue
		{
			get
			{
				return this._defaultValue;
			}
			set
			{
				SetChanged();
				this._defaultValue = value;
			}
		}

		/// <SUMMARY>
		/// Gets or sets the attributes.
		/// </SUMMARY>
		/// <VALUE>Attributes.</VALUE>
		public AttributeCollection Attributes
		{
			get
			{
				return this._attributes;
			}
			set
			{
				this._attributes = value;
			}
		}

		/// <SUMMARY>
		/// Gets or sets expression for the <see cref="MetaFieldType"/> of computed type.
		/// </SUMMARY>
		/// <VALUE>Expression.</VALUE>
		[XmlIgnore()]
		public string Expression
		{
            get
            {
                // Stored as an attribute, so writing it marks the field changed through the
                // attribute collection's change tracking.
                return Attributes.GetValue<string>("Expression", string.Empty);
            }

            set
            {
                Attributes.SetValue("Expression", value);
            }
		}
		#endregion

		#region User Defined Methods

		/// <SUMMARY>
		/// Gets the type of the meta.
		/// </SUMMARY>
		/// <RETURNS></RETURNS>
		public MetaFieldType GetMetaType()
		{
			// Once cached, the type is never recomputed, so later changes to TypeName or
			// Attributes do not affect it.
			if (_metaFieldType != null)
				return _metaFieldType;

			// For a referenced field the type comes from the target field (Attributes
			// MetaClassName/MetaFieldName), and the result is cached in _metaFieldType.
			if (IsReferencedField)
			{
				string metaClassName = (string)Attributes["MetaClassName"];
				string metaFieldName = (string)Attributes["MetaFieldName"];
				MetaField field = DataContext.Current.GetMetaClass(metaClassName).Fields[metaFieldName];
				_metaFieldType = field.GetMetaType();

				// When the target field is a reference, the type becomes the primary key type of
				// the class it points to (Guid or Integer). For any other key type, the target
				// field's reference type is kept.
				if (_metaFieldType.McDataType == McDataType.Reference)
				{

					switch (field.ReferenceToMetaClass.PrimaryKeyType)
					{
						case PrimaryKeyIdValueType.Guid:
							_metaFieldType = DataContext.Current.MetaModel.RegisteredTypes["Guid"];
							break;

						case PrimaryKeyIdValueType.Integer:
							_metaFieldType = DataContext.Current.MetaModel.RegisteredTypes["Integer"];
							break;
					}

				}

				return _metaFieldType;
			}
			else
				_metaFieldType = GetOriginalMetaType();

			return _metaFieldType;
		}

		public MetaFieldType GetOriginalMetaType()
		{
			// Double-checked lock: RegisteredTypes is looked up at most once per instance, even
			// with several threads.
			if (this._originalMetaType == null)
			{
				lock (this)
				{
					if (this._originalMetaType == null)
						this._originalMetaType = DataContext.Current.MetaModel.RegisteredTypes[TypeName];
				}
			}
			return this._originalMetaType;
		}

		/// <SUMMARY>
		/// Tells whether the meta field is a referenced field.
		/// </SUMMARY>
		/// <VALUE>True or False.</VALUE>
		public bool IsReferencedField
		{
			get
			{
				// The cached flag depends on the original type. Changing TypeName after the first
				// read does not update it.
				if (this._IsReferencedField.HasValue)
					return this._IsReferencedField.Value;

				this._IsReferencedField = GetOriginalMetaType().McDataType == McDataType.ReferencedField;
				return this._IsReferencedField.Value;
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is a reference.
		/// </SUMMARY>
		/// <VALUE>True or False.</VALUE>
		public bool IsReference
		{
			get
			{
				return GetOriginalMetaType().McDataType == McDataType.Reference;
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is an aggregation.
		/// </SUMMARY>
		/// <VALUE>True or False.</VALUE>
		public bool IsAggregation
		{
			get
			{
				return (GetOriginalMetaType().McDataType == McDataType.Aggregation);
			}
		}

		/// <SUMMARY>
		/// Gets the name of the meta class which current meta field refers to.
		/// </SUMMARY>
		/// <VALUE>Name of the meta class.</VALUE>
		public string ReferenceToMetaClassName
		{
			get
			{
				// Reference and referenced-field types both store the target class under the
				// "MetaClassName" attribute.
				if (IsReference)
					return Attributes.GetValue<string>("MetaClassName");
				else if (IsReferencedField)
					return Attributes.GetValue<string>("MetaClassName");

				return null;
			}
		}

		/// <SUMMARY>
		/// Gets the name of the meta class which current meta field aggregates.
		/// </SUMMARY>
		/// <VALUE>Name of the meta class.</VALUE>
		public string AggregationToMetaClassName
		{
			get
			{
				if (IsAggregation)
					return Attributes.GetValue<string>("MetaClassName");

				return null;
			}
		}

		/// <SUMMARY>
		/// Gets the meta class which current meta field refers to.
		/// </SUMMARY>
		/// <VALUE>Meta class.</VALUE>
		public MetaClass ReferenceToMetaClass
		{
			get
			{
				string foreignMetaClassName = ReferenceToMetaClassName;

				// Returns null for null or empty names, so non-reference fields never reach
				// GetMetaClass.
				if (!String.IsNullOrEmpty(foreignMetaClassName))
				{
					return DataContext.Current.GetMetaClass(foreignMetaClassName);
				}

				return null;
			}
		}

		/// <SUMMARY>
		/// Gets the meta class which current meta field aggregates.
		/// </SUMMARY>
		/// <VALUE>Meta class.</VALUE>
		public MetaClass AggregationToMetaClass
		{
			get
			{
				string foreignMetaClassName = AggregationToMetaClassName;
				if (!String.IsNullOrEmpty(foreignMetaClassName))
					return DataContext.Current.GetMetaClass(foreignMetaClassName);

				return null;
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is a backreference.
		/// </SUMMARY>
		/// <VALUE>True or False.</VALUE>
		public bool IsBackReference
		{
			get
			{
				return (GetOriginalMetaType().McDataType == McDataType.BackReference);
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is an enum.
		/// </SUMMARY>
		/// <VALUE>True or False.</VALUE>
		public bool IsEnum
		{
			get
			{
				return GetOriginalMetaType().McDataType == McDataType.Enum;
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is a link.
		/// </SUMMARY>
		/// <VALUE>True or False.</VALUE>
		public bool IsLink
		{
			get
			{
				return GetOriginalMetaType().McDataType == McDataType.Link;
			}
		}

		/// <SUMMARY>
		/// Tells whether the meta field is a multivalue enum.
		/// </SUMMARY>
		/// <VALUE>True or False.</VALUE>
		public bool IsMultivalueEnum
		{
			get
			{
				// ContainsKey is checked first, so an enum without the "MultiValue" attribute
				// counts as single-value.
				return IsEnum && Attributes.ContainsKey("MultiValue") && Attributes.GetValue<bool>("MultiValue");
			}
		}

		/// <SUMMARY>
		/// Gets the link information of a link meta field.
		/// </SUMMARY>
		/// <VALUE>Link information, or null if the meta field is not a link.</VALUE>
		public MetaLinkInformation LinkInformation
		{
			get
			{
				// Created lazily and only for link types, so non-link fields return null. The
				// field is NonSerialized and is rebuilt after deserialization.
				if (GetOriginalMetaType().McDataType == McDataType.Link && _linkInfo == null)
					_linkInfo = new MetaLinkInformation(this);

				return _linkInfo;
			}
		}
		#endregion

		#region IChangeTracking
		private void SetChanged()
		{
			_isChanged = true;
		}

		bool IChangeTracking.IsChanged
		{
			// The field counts as changed when its own setters, its attributes, or its data source
			// changed. Note that the DataSource and Attributes setters do not call SetChanged.
			get { return (this._isChanged || ((IChangeTracking)_attributes).IsChanged || ((IChangeTracking)_dataSource).IsChanged); }
		}

		// After updating is done, set IsChanged to false.
		void IChangeTracking.AcceptChanges()
		{
			((IChangeTracking)_attributes).AcceptChanges();
			((IChangeTracking)_dataSource).AcceptChanges();
			this._isChanged = false;
		}
		#endregion
	}
}
