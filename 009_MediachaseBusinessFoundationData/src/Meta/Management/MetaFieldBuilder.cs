/*
 * Adds fields to one meta-class inside a single edit session on the current data context's
 * meta-model. The constructor opens that session, and each Create method checks its name
 * arguments, builds the type name, default-value string and attribute collection, then hands them
 * to the meta-class, which makes the field. Callers run their Create calls, call SaveChanges once
 * to commit the session, and then Dispose, which closes the session if it is still open. Every
 * field made through one builder therefore shares one session with the others.
 */
using System;
using System.Globalization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public class MetaFieldBuilder : IDisposable
	{
		/// <summary>
		/// Holds the session opened in the constructor. SaveChanges and Dispose both set it to
		/// null, so null means no session is open and later calls to either method do nothing.
		/// </summary>
		MetaClassManagerEditScope _editScope = null;
		/// <summary>
		/// The class that every Create method adds its field to; it is set once in the constructor
		/// and never replaced.
		/// </summary>
		MetaClass _metaClass;

		#region Ctor
		/// <summary>
		/// Throws before BeginEdit when metaClass is null, so a failed construction leaves no
		/// session open. A current DataContext must exist, since the session is opened on its
		/// MetaModel.
		/// </summary>
		public MetaFieldBuilder(MetaClass metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			_metaClass = metaClass;
			_editScope = DataContext.Current.MetaModel.BeginEdit();
		}

		#endregion

		public MetaClass MetaClass
		{
			get
			{
				return _metaClass;
			}
		}

		/// <summary>
		/// Commits once. After the first call the field is null, so a second SaveChanges, and a
		/// Dispose after it, do nothing.
		/// </summary>
		public void SaveChanges()
		{
			if (_editScope != null)
			{
				_editScope.SaveChanges();
				_editScope = null;
			}
		}

	#region Create MetaFields functions
		/// <summary>
		/// A Guid field takes no attributes; only its default depends on isNullable.
		/// </summary>
		public MetaField CreateGuid(string name, string friendlyName, bool isNullable)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			// A non-nullable field is given the expression newid() as its default, and a nullable
			// field an empty string.
			string defaultValue = (isNullable) ? String.Empty : "newid()";

			return MetaClass.CreateMetaField(name, friendlyName, "Guid", isNullable, defaultValue, attributes);
		}

		/// <summary>
		/// Unlike the other fields, a non-nullable DateTime field picks its default from the
		/// time-zone flag; UseUserTimeZone is also stored as an attribute.
		/// </summary>
		public MetaField CreateDateTime(string name, string friendlyName, bool isNullable, bool useUserTimeZone, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			// Nested conditional: isNullable=true gives ""; isNullable=false with
			// useUserTimeZone=true gives "getutcdate()"; false with false gives "getdate()".
			string defaultValue = (isNullable) ? String.Empty : (useUserTimeZone) ? "getutcdate()" : "getdate()";

			// The bounds are the full .NET DateTime range, so these attributes add no narrower
			// limit.
			attributes.Add("MinValue", DateTime.MinValue);
			attributes.Add("MaxValue", DateTime.MaxValue);
			attributes.Add("UseUserTimeZone", useUserTimeZone);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "DateTime", isNullable, defaultValue, attributes);
		}

		/// <summary>
		/// The same as CreateDateTime without the time-zone choice: a non-nullable field takes
		/// getdate() and no UseUserTimeZone attribute is added.
		/// </summary>
		public MetaField CreateDate(string name, string friendlyName, bool isNullable, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValue = (isNullable) ? String.Empty : "getdate()";
			attributes.Add("ShowOnTable", showOnTable);
			attributes.Add("MinValue", DateTime.MinValue);
			attributes.Add("MaxValue", DateTime.MaxValue);

			return MetaClass.CreateMetaField(name, friendlyName, "Date", isNullable, defaultValue, attributes);
		}

		/// <summary>
		/// The default string depends only on defaultValue, not on isNullable, so a non-nullable
		/// field with a null defaultValue still receives an empty string.
		/// </summary>
		public MetaField CreateInteger(string name, string friendlyName, bool isNullable, int? defaultValue, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			// Invariant formatting gives the same text under every thread culture, e.g. -1500
			// becomes "-1500" with no group separator.
			string defaultValueAttribute = (defaultValue.HasValue) ? defaultValue.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
			attributes.Add("ShowOnTable", showOnTable);
			attributes.Add("MinValue", Int32.MinValue);
			attributes.Add("MaxValue", Int32.MaxValue);

			return MetaClass.CreateMetaField(name, friendlyName, "Integer", isNullable, defaultValueAttribute, attributes);
		}

		public MetaField CreateFloat(string name, string friendlyName, bool isNullable, double? defaultValue, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			// The "f" format with invariant culture keeps two decimals: 3.14159 becomes "3.14" and
			// 2 becomes "2.00".
			string defaultValueAttribute = (defaultValue.HasValue) ? defaultValue.Value.ToString("f", CultureInfo.InvariantCulture) : String.Empty;
			attributes.Add("ShowOnTable", showOnTable);
			attributes.Add("MinValue", double.MinValue);
			attributes.Add("MaxValue", double.MaxValue);

			return MetaClass.CreateMetaField(name, friendlyName, "Float", isNullable, defaultValueAttribute, attributes);
		}

		/// <summary>
		/// Currency sets no MinValue or MaxValue attributes; AllowNegative is stored in their
		/// place.
		/// </summary>
		public MetaField CreateCurrency(string name, string friendlyName, bool isNullable, decimal? defaultValue, bool allowNegative, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			// 7.5m formats as "7.50" and 1.239m as "1.24".
			string defaultValueAttribute = (defaultValue.HasValue) ? defaultValue.Value.ToString("f", CultureInfo.InvariantCulture) : String.Empty;

			attributes.Add("ShowOnTable", showOnTable);
			attributes.Add("AllowNegative", allowNegative);

			return MetaClass.CreateMetaField(name, friendlyName, "Currency", isNullable, defaultValueAttribute, attributes);
		}

		public MetaField CreateCheckBoxBoolean(string name, string friendlyName, bool isNullable, bool? isChecked, string label, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			// true gives "1" and false gives "0". A null isChecked also gives "0", so a checkbox
			// field has a default even when nullable.
			string defaultValue = (isChecked.HasValue) ? (isChecked.Value) ? "1" : "0" : "0";

			attributes.Add("Label", label);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "CheckboxBoolean", isNullable, defaultValue, attributes);
		}

		public MetaField CreateDropDownBoolean(string name, string friendlyName, bool isNullable, bool? isChecked, string trueLabelText, string falseLabelText, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();
			// Unlike the checkbox variant, a null isChecked gives an empty string here. TrueText
			// and FalseText are stored as given, null included.
			string defaultValue = (isChecked.HasValue) ? (isChecked.Value) ? "1" : "0" : String.Empty;

			attributes.Add("TrueText", trueLabelText);
			attributes.Add("FalseText", falseLabelText);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "DropDownBoolean", isNullable, defaultValue, attributes);
		}

		/// <summary>
		/// Text, EMail and Url share the same default rule and the MaxLength and IsUnique
		/// attributes; maxLength is stored without a range check.
		/// </summary>
		public MetaField CreateText(string name, string friendlyName, bool isNullable, int maxLength, bool isUnique, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			// A non-nullable field gets the literal two-character string '' as its default
			// expression, and a nullable one an empty string.
			string defaultValue = (isNullable) ? String.Empty : "''";

			attributes.Add("MaxLength", maxLength);
			attributes.Add("IsUnique", isUnique);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "Text", isNullable, defaultValue, attributes);
		}

		public MetaField CreateEmail(string name, string friendlyName, bool isNullable, int maxLength, bool isUnique, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValue = (isNullable) ? String.Empty : "''";

			attributes.Add("MaxLength", maxLength);
			attributes.Add("IsUnique", isUnique);
			// The pattern is only stored as an attribute; this builder does not test values
			// against it.
			attributes.Add("RegexPattern", @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "EMail", isNullable, defaultValue, attributes);
		}

		public MetaField CreateUrl(string name, string friendlyName, bool isNullable, int maxLength, bool isUnique, string target, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValue = (isNullable) ? String.Empty : "''";

			attributes.Add("MaxLength", maxLength);
			attributes.Add("IsUnique", isUnique);
			// Stored together with the link target; neither one is checked here.
			attributes.Add("RegexPattern", @"^[\w-_./:\?&=]+");
			attributes.Add("UrlTarget", target);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "Url", isNullable, defaultValue, attributes);
		}

		/// <summary>
		/// Differs from CreateHtml only in the type name passed on; both set LongText to true.
		/// </summary>
		public MetaField CreateLongText(string name, string friendlyName, bool isNullable, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValue = (isNullable) ? String.Empty : "''";

			attributes.Add("LongText", true);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "LongText", isNullable, defaultValue, attributes);
		}

		public MetaField CreateHtml(string name, string friendlyName, bool isNullable, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValue = (isNullable) ? String.Empty : "''";

			attributes.Add("LongText", true);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "Html", isNullable, defaultValue, attributes);
		}

		/// <summary>
		/// The default is an empty string whatever isNullable says. A null fileNameRegexPattern is
		/// stored as null.
		/// </summary>
		public MetaField CreateFile(string name, string friendlyName, bool isNullable, string fileNameRegexPattern, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValue = String.Empty;

			attributes.Add("NameRegexPattern", fileNameRegexPattern);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "File", isNullable, defaultValue, attributes);
		}

		public MetaField CreateImage(string name, string friendlyName, bool isNullable, int imageWidth, int imageHeight, bool showBorder, string fileNameRegexPattern, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValue = String.Empty;
			// A height or width of zero or less leaves that attribute out instead of storing it;
			// e.g. width 200 and height 0 add only Width.
			if (imageHeight > 0)
			{
				attributes.Add("Height", imageHeight);
			}
			if (imageWidth > 0)
			{
				attributes.Add("Width", imageWidth);
			}

			attributes.Add("ShowBorder", showBorder);
			attributes.Add("NameRegexPattern", fileNameRegexPattern);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "Image", isNullable, defaultValue, attributes);
		}

		/// <summary>
		/// Makes no attribute collection and passes the parent class name first.
		/// parentMetaClassName is not null-checked here.
		/// </summary>
		public MetaField CreateReference(string name, string friendlyName, bool isNullable, string parentMetaClassName, bool cascadeDelete)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			return MetaClass.CreateReference(parentMetaClassName, name, friendlyName, isNullable, cascadeDelete);
		}

		/// <summary>
		/// Builds a field that exposes a field of the class pointed to by one of this class's
		/// reference fields, resolving both fields before delegating.
		/// </summary>
		public MetaField CreateReferencedField(string name, string friendlyName, string referenceFieldName, string referencedFieldName)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			// The reference field is looked up by its Id column: "Owner" becomes "OwnerId", and
			// "OwnerId" stays as it is. referenceFieldName must not be null, since EndsWith is
			// called on it.
			if (!referenceFieldName.EndsWith("Id"))
				referenceFieldName = referenceFieldName + "Id";

			// The string indexer returns null for an unknown name, so the reference field must
			// already exist on this class.
			MetaField referenceAttribute = MetaClass.Fields[referenceFieldName];
			string parentClassName = referenceAttribute.ReferenceToMetaClassName;

			// The parent class comes from the reference field's target name, and
			// referencedFieldName must exist among that class's fields.
			MetaClass parentClass = DataContext.Current.GetMetaClass(parentClassName);
			MetaField referencedAttribute = parentClass.Fields[referencedFieldName];

			return MetaClass.CreateReferencedField(referenceAttribute, referencedAttribute, name, friendlyName);
		}

		/// <summary>
		/// All four arguments are null-checked. Unlike CreateReferencedField, referenceFieldName is
		/// used exactly as given, with no "Id" appended, and it is looked up on the other class.
		/// </summary>
		public MetaField CreateBackReference(string name, string friendlyName, string referenceClass, string referenceFieldName)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			if (referenceClass == null)
				throw new ArgumentNullException("referenceClass");

			if (referenceFieldName == null)
				throw new ArgumentNullException("referenceFieldName");

			MetaField referenceAttribute = DataContext.Current.GetMetaClass(referenceClass).Fields[referenceFieldName];

			return MetaClass.CreateBackReference(referenceAttribute, name, friendlyName);
		}

		public MetaField CreateCardField(string name, string friendlyName, bool isNullable)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			return MetaClass.CreateCardField(name, friendlyName, isNullable);
		}

		/// <summary>
		/// enumName is passed as the field type name, and defaultValue is passed through unchanged.
		/// </summary>
		public MetaField CreateEnumField(string name, string friendlyName, string enumName, bool isNullable, string defaultValue, bool enumEditable, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			attributes.Add("Editable", enumEditable);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, enumName, isNullable, defaultValue, attributes);
		}

		/// <summary>
		/// Passes the arguments on in a different order, with the child class name first; only name
		/// and friendlyName are checked.
		/// </summary>
		public MetaField CreateAggregation(string name, string friendlyName, string childMetaClassName, string elementContainerRefFieldFriendlyName, string defaultElementFieldFriendlyName)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			return MetaClass.CreateAggregation(childMetaClassName, name, friendlyName, elementContainerRefFieldFriendlyName, defaultElementFieldFriendlyName);
		}

		/// <summary>
		/// Formats the default like CreateInteger but adds no MinValue or MaxValue.
		/// </summary>
		public MetaField CreateIntegerPercent(string name, string friendlyName, bool isNullable, int? defaultValue, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValueAttribute = (defaultValue.HasValue) ? defaultValue.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "IntegerPercent", isNullable, defaultValueAttribute, attributes);

		}

		public MetaField CreateFloatPercent(string name, string friendlyName, bool isNullable, double? defaultValue, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();
			// Uses the plain invariant ToString rather than "f", so 0.125 stays "0.125" instead of
			// becoming "0.13".
			string defaultValueAttribute = (defaultValue.HasValue) ? defaultValue.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "FloatPercent", isNullable, defaultValueAttribute, attributes);
		}

		/// <summary>
		/// Uses precision 18 and scale 4 and shows the field on tables.
		/// </summary>
		public MetaField CreateDecimalPercent(string name, string friendlyName, bool isNullable, decimal? defaultValue)
		{
			return CreateDecimalPercent(name, friendlyName, isNullable, 18, 4, defaultValue, true);
		}

		public MetaField CreateDecimalPercent(string name, string friendlyName, bool isNullable, int precision, int scale, decimal? defaultValue, bool showOnTable)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			// The decimal keeps its own scale: 1.50m becomes "1.50" and 2m becomes "2".
			string defaultValueAttribute = (defaultValue.HasValue) ? defaultValue.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
			attributes.Add("Precision", precision);
			attributes.Add("Scale", scale);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "DecimalPercent", isNullable, defaultValueAttribute, attributes);
		}

		/// <summary>
		/// Uses precision 18 and scale 4 and passes showOnTable=true, while the full overload
		/// defaults that flag to false.
		/// </summary>
		public MetaField CreateDecimal(string name, string friendlyName, bool isNullable, decimal? defaultValue)
		{
			return CreateDecimal(name, friendlyName, isNullable, 18, 4, defaultValue, true);
		}

		public MetaField CreateDecimal(string name, string friendlyName, bool isNullable, int precision, int scale, decimal? defaultValue, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValueAttribute = (defaultValue.HasValue) ? defaultValue.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
			attributes.Add("Precision", precision);
			attributes.Add("Scale", scale);
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "Decimal", isNullable, defaultValueAttribute, attributes);
		}

		/// <summary>
		/// The default is formatted like an integer; this method gives the number no unit.
		/// </summary>
		public MetaField CreateDuration(string name, string friendlyName, bool isNullable, int? defaultValue, bool showOnTable = false)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");

			AttributeCollection attributes = new AttributeCollection();

			string defaultValueAttribute = (defaultValue.HasValue) ? defaultValue.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
			attributes.Add("ShowOnTable", showOnTable);

			return MetaClass.CreateMetaField(name, friendlyName, "Duration", isNullable, defaultValueAttribute, attributes);
		}

		/// <summary>
		/// Works on any field passed in, not only this builder's, and returns the same instance so
		/// calls can be wrapped, e.g. SetSkipSchema(CreateText(...)).
		/// </summary>
		public MetaField SetSkipSchema(MetaField field)
		{
			field.Attributes.Add("Creatable", false);
			field.Attributes.Add("Deletable", false);
			return field;
		}
	#endregion

	#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// freeManagedResources is not read; the session is disposed on every call while it is
		/// open, and nulling it makes repeat calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool freeManagedResources)
		{
			if (_editScope != null)
			{
				((IDisposable)_editScope).Dispose();
				_editScope = null;
			}
		}

	#endregion
	}
}
