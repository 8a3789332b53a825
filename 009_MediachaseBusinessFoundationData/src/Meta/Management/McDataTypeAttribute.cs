using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// This static class defines constants for all system attributes in Enterprise Content Management system.
	/// </summary>
	public static class McDataTypeAttribute
	{
		/// <summary>
		/// This global attribute specifies the installer type for the field.
		/// </summary>
		public const string GlobalInstallerType = "_InstallerType";
		/// <summary>
		/// This global attribute specifies type for MetaObjectPropertyBinder.
		/// </summary>
		public const string GlobalBinderType = "_BinderType";
		/// <summary>
		/// Attribute name marking whether the field is shown on a table.
		/// </summary>
		public const string ShowOnTable = "ShowOnTable";
		/// <summary>
		/// This global attribute specifies full type name of MetaObjectFactory.
		/// </summary>
		public const string GlobalFactoryName = "GlobalFactoryName";

		/// <summary>
		/// String attribute restricting content of string to be longer than specified length.
		/// </summary>
		public const string StringLongText = "LongText";
		/// <summary>
		/// Determines maximum lenght of string.
		/// </summary>
		public const string StringMaxLength = "MaxLength";
		/// <summary>
		/// Contains regular expression - string pattern.
		/// </summary>
		public const string StringRegexPattern = "RegexPattern";
		/// <summary>
		/// Specifies URL target attribute.
		/// </summary>
		public const string StringUrlTarget = "UrlTarget";
		/// <summary>
		/// Specifies if value should be unique within this metaclass.
		/// </summary>
		public const string StringIsUnique = "IsUnique";

		/// <summary>
		/// Specifies maximum value for integer.
		/// </summary>
		public const string IntegerMaxValue = "MaxValue";
		/// <summary>
		/// Specifies minimum value for integer.
		/// </summary>
		public const string IntegerMinValue = "MinValue";
		/// <summary>
		/// Specifies maximum value for double.
		/// </summary>
		public const string DoubleMaxValue = "MaxValue";
		/// <summary>
		/// Specifies minimum value for double.
		/// </summary>
		public const string DoubleMinValue = "MinValue";

		/// <summary>
		/// Specifies maximum value for DateTime.
		/// </summary>
		public const string DateTimeMaxValue = "MaxValue";
		/// <summary>
		/// Specifies minimum value for DateTime.
		/// </summary>
		public const string DateTimeMinValue = "MinValue";
		/// <summary>
		/// Specifies if date time should be used using timezone information.
		/// </summary>
		public const string DateTimeUseUserTimeZone = "UseUserTimeZone";

		/// <summary>
		/// Specifies if multi selection available for the enum.
		/// </summary>
		public const string EnumMultivalue = "MultiValue";
		/// <summary>
		/// Specifies if assigned list of enums to the field is editable.
		/// </summary>
		public const string EnumEditable = "Editable";
		/// <summary>
		/// Specifies if assigned list of enums to the field is private for metaclass (won't be used by another metaclass).
		/// </summary>
		public const string EnumPrivate = "Private";

		/// <summary>
		/// Specifies that referenced metaclass name.
		/// </summary>
		public const string ReferenceMetaClassName = "MetaClassName";
		/// <summary>
		/// This parameter is deprecated. Now this should be specified on field level.
		/// </summary>
		public const string ReferenceCascadeDelete = "CascadeDelete";
		/// <summary>
		/// Specifies that if referenced metaclass object should be loaded with security filter or without.
		/// </summary>
		public const string ReferenceUseSecurity = "McSecurity";
		/// <summary>
		/// Specifies which field should be used to display item of referenced metaclass.
		/// </summary>
		public const string ReferenceDisplayBlock = "Ref_DisplayBlock";
		/// <summary>
		/// Specifies which fields should be section to display item of referenced metaclass.
		/// </summary>
		public const string ReferenceDisplayText = "Ref_DisplayText";
		/// <summary>
		/// Specifies order attribute of metaobject. Specify this if metaclass is order dependable. Recommended data type - integer.
		/// </summary>
		public const string ReferenceDisplayOrder = "Ref_DisplayOrder";

		/// <summary>
		/// Several constants share one string, such as "MetaClassName" and "MinValue"; they are
		/// told apart by the data type they apply to, not by name.
		/// </summary>
		public const string ReferencedFieldMetaClassName = "MetaClassName";
		/// <summary>
		/// Names the referenced field in the referenced class.
		/// </summary>
		public const string ReferencedFieldMetaFieldName = "MetaFieldName";
		/// <summary>
		/// Names the reference field that leads to that class.
		/// </summary>
		public const string ReferencedFieldReferenceName = "RefName";

		/// <summary>
		/// Class that holds the reference pointing back here.
		/// </summary>
		public const string BackReferenceMetaClassName = "MetaClassName";
		/// <summary>
		/// Field in that class that holds the reference.
		/// </summary>
		public const string BackReferenceMetaFieldName = "MetaFieldName";


		/// <summary>
		/// Specifies precision for currency data type.
		/// </summary>
		public const string CurrencyPrecision = "Precision";
		/// <summary>
		/// Specifies if allow negative values.
		/// </summary>
		public const string CurrencyAllowNegative = "AllowNegative";

		/// <summary>
		/// Specifies label for checkbox
		/// </summary>
		public const string BooleanLabel = "Label";
		/// <summary>
		/// Specifies text for true condition of checkbox
		/// </summary>
		public const string BooleanTrueText = "TrueText";
		/// <summary>
		/// Specifies text for false condition of checkbox
		/// </summary>
		public const string BooleanFalseText = "FalseText";

		/// <summary>
		/// Specifies regex pattern to match file name.
		/// </summary>
		public const string FileNameRegexPattern = "NameRegexPattern";

		/// <summary>
		/// Specifies height for the image
		/// </summary>
		public const string ImageHeight = "Height";
		/// <summary>
		/// Specifies width for the image
		/// </summary>
		public const string ImageWidth = "Width";
		/// <summary>
		/// Show border for the image
		/// </summary>
		public const string ImageShowBorder = "ShowBorder";

		/// <summary>
		/// Specifies identifier type. Could be one of the following: Card, Metaclass, MetaField.
		/// </summary>
		public const string IdentifierType = "Type";
		/// <summary>
		/// Mask used to format the generated identifier.
		/// </summary>
		public const string IdentifierMask = "Mask";
		/// <summary>
		/// Number of digits the mask uses for the counter.
		/// </summary>
		public const string IdentifierMaskDigitLength = "MaskDigitLength";
		/// <summary>
		/// Holds a MetaIdentifierPeriodType value.
		/// </summary>
		public const string IdentifierPeriodType = "PeriodType";
		/// <summary>
		/// Marks the identifier as not editable.
		/// </summary>
		public const string IdentifierReadOnly = "ReadOnly";

		/// <summary>
		/// Attributes configuring link fields: title index, linked fields, assigned classes and
		/// mappings.
		/// </summary>
		public const string LinkTitleIndex = "TitleIndex";
		public const string LinkLinkedFieldList = "LinkedFieldList";
		public const string LinkAssignedMetaClassList = "AssignedMetaClassList";
		public const string LinkMappingList = "MappingList";
		/// <summary>
		/// Makes linked fields read-only.
		/// </summary>
		public const string LinkLinkedFieldReadonly = "LinkedFieldReadonly";

		/// <summary>
		/// Expression text and its type for computed fields.
		/// </summary>
		public const string Expression = "Expression";
		public const string ExpressionType = "ExpressionType";

		/// <summary>
		/// Specifies metaclassname for the aggregation field
		/// </summary>
		public const string AggregationMetaClassName = "MetaClassName";
		/// <summary>
		/// Sepcifies reference display name of the metaobject
		/// </summary>
		public const string AggregationRefFriendlyName = "AggrRefFriendlyName";
		/// <summary>
		/// Specified display name of class member
		/// </summary>
		public const string AggregationDefaultFriendlyName = "AggrDefaultFriendlyName";
		/// <summary>
		/// Marks the field as an aggregation.
		/// </summary>
		public const string AggregationMark = "IsAggregation";

		//Decimal
		/// <summary>
		/// Specifies maximum value for Decimal.
		/// </summary>
		public const string DecimalMaxValue = "MaxValue";
		/// <summary>
		/// Specifies minimum value for Decimal.
		/// </summary>
		public const string DecimalMinValue = "MinValue";
		/// <summary>
		/// Precision and scale for decimal values; "Precision" is shared with currency.
		/// </summary>
		public const string DecimalPrecision = "Precision";
		public const string DecimalScale = "Scale";
	}
}
