/*
 * Converts meta field values between CLR objects and strings, and maps a field's meta type to an
 * XML schema qualified name and to a CLR type. Each operation has a name-based overload that
 * resolves the field through DataContext.Current.GetMetaClass(metaClass).Fields[fieldName] and
 * hands it to the MetaField overload. Every MetaField overload switches on
 * field.GetMetaType().McDataType. Some data types throw NotImplementedException or
 * NotSupportedException. No state is kept between calls.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using System.Xml;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Utility class to working with MetaClass fields data values.
	/// </summary>
	public static class PropertyValueUtil
	{
		#region XmlSchema Members

		/// <summary>
		/// Namespace mediachase.net.
		/// </summary>
		public const string NsMediachaseNet = "http://mediachase.net/";

		/// <summary>
		/// Namespace XMLSchema.
		/// </summary>
		public const string NsXMLSchema = "http://www.w3.org/2001/XMLSchema";

		/// <summary>
		/// Namespace XMLSchema-instance.
		/// </summary>
		public const string NsXMLSchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";

		/// <summary>
		/// Namespace microsoft.com/wsdl/types.
		/// </summary>
		public const string NsMicrosoftCom = "http://microsoft.com/wsdl/types/";
		#endregion

		/// <summary>
		/// Converts object into string value using specific <see cref="MetaField"/> attributes.
		/// </summary>
		/// <param name="metaClass">The name of meta class.</param>
		/// <param name="fieldName">The name of field.</param>
		/// <param name="objValue">The value that need converting.</param>
		/// <returns></returns>
		public static string ConvertToString(string metaClass, string fieldName, object objValue)
		{
			if (metaClass == null)
			{
				throw new ArgumentNullException("metaClass");
			}
			if (fieldName == null)
			{
				throw new ArgumentNullException("fieldName");
			}
			// Only the two names are checked for null here. The lookup needs a current
			// DataContext, and the resolved field, null included, goes straight to the MetaField
			// overload, which throws ArgumentNullException for a null field.
			return ConvertToString(DataContext.Current.GetMetaClass(metaClass).Fields[fieldName], objValue);
		}

		/// <summary>
		/// Converts object into string value using specific <see cref="MetaField"/> attributes.
		/// </summary>
		/// <param name="field">The name of field.</param>
		/// <param name="objValue">The value that need converting.</param>
		/// <returns></returns>
		public static string ConvertToString(MetaField field, object objValue)
		{
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}
			// A null value gives null for every data type, before the field type is looked at.
			if (objValue == null)
			{
				return null;
			}
			// A string is returned unchanged whatever the field type, so "12" for an Integer field
			// comes back as "12" without being parsed or checked.
			if (objValue is string)
			{
				return (string)objValue;
			}

			string result = null;
			// Each case unboxes objValue to the exact CLR type, so a boxed value of another type
			// throws InvalidCastException. For example, a boxed int for a Decimal field fails.
			// Data types with no case leave result null.
			switch (field.GetMetaType().McDataType)
			{
				case McDataType.Aggregation:
					throw new NotImplementedException();
				case McDataType.BackReference:
					throw new NotImplementedException();
				case McDataType.Boolean:
					// bool.ToString gives "True" or "False", and lowering makes "true" or "false",
					// the XML Schema boolean form. bool.Parse in ConvertToObject accepts either
					// case.
					result = ((bool)objValue).ToString(CultureInfo.InvariantCulture).ToLower();
					break;
				case McDataType.Card:
					result = objValue.ToString();
					break;
				case McDataType.Complex:
					throw new NotImplementedException();
				case McDataType.Currency:
					// Currency and Decimal are written with the invariant culture, so 1234.5m
					// always gives "1234.5" rather than a culture-specific decimal separator.
					result = ((decimal)objValue).ToString(CultureInfo.InvariantCulture);
					break;
				case McDataType.DateTime:
					// The "o" format is the round-trip ISO 8601 pattern. It includes fractional
					// seconds and the DateTime kind.
					result = ((DateTime)objValue).ToString("o");
					break;
				case McDataType.Decimal:
					result = ((decimal)objValue).ToString(CultureInfo.InvariantCulture);
					break;
				case McDataType.Double:
					result = ((double)objValue).ToString(CultureInfo.InvariantCulture);
					break;
				case McDataType.Enum:
					// From single field entry dialog
					if (objValue is Int32)
					{
						result = objValue.ToString();
					}
					else if (objValue is IEnumerable)
					{
						// From multi field entry dialog
						StringBuilder sb = new StringBuilder();
						// Every element must unbox to int, or the loop throws
						// InvalidCastException. An empty collection produces an empty string, not
						// null.
						foreach (int val in (IEnumerable)objValue)
						{
							// Each value is wrapped as "<int>N</int>". For
							// example {1, 2} gives "<int>1</int><int>2</int>".
							sb.AppendFormat("<int>{0}</int>", val);
						}
						result = sb.ToString();
					}
					else
					{
						// Any other value type for an Enum field has no string form and throws.
						throw new NotImplementedException();
					}
					break;
				case McDataType.File:
					throw new NotImplementedException();
				case McDataType.Guid:
					result = objValue.ToString();
					break;
				case McDataType.Identifier:
					throw new NotImplementedException();
				case McDataType.Integer:
					result = objValue.ToString();
					break;
				case McDataType.Link:
					throw new NotImplementedException();
				case McDataType.MultiReference:
					throw new NotImplementedException();
				case McDataType.Reference:
					result = objValue.ToString();
					break;
				case McDataType.ReferencedField:
					throw new NotImplementedException();
				case McDataType.String:
					result = objValue.ToString();
					break;
			}

			// Still null here only for data types that have no case in the switch.
			return result;
		}

		/// <summary>
		/// Converts object into string value using specific <see cref="MetaField"/> attributes.
		/// </summary>
		/// <param name="metaClass">The name of meta class.</param>
		/// <param name="fieldName">The name of field.</param>
		/// <param name="strValue">The value that need converting.</param>
		/// <returns></returns>
		public static object ConvertToObject(string metaClass, string fieldName, string strValue)
		{
			if (metaClass == null)
			{
				throw new ArgumentNullException("metaClass");
			}
			if (fieldName == null)
			{
				throw new ArgumentNullException("fieldName");
			}
			// As in the ConvertToString overload, only the names are null-checked before the field
			// is resolved.
			return ConvertToObject(DataContext.Current.GetMetaClass(metaClass).Fields[fieldName], strValue);
		}

		/// <summary>
		/// Converts object into string value using specific <see cref="MetaField"/> attributes.
		/// </summary>
		/// <param name="field">The name of field.</param>
		/// <param name="strValue">The value that need converting.</param>
		/// <returns></returns>
		public static object ConvertToObject(MetaField field, string strValue)
		{
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}
			if (strValue == null)
			{
				// Only null short-circuits. An empty string still reaches the parsers below, so ""
				// for an Integer field throws FormatException.
				return null;
			}
			string strVal = strValue;
			object obj = null;
			switch (field.GetMetaType().McDataType)
			{
				case McDataType.Aggregation:
					throw new NotImplementedException();
				case McDataType.BackReference:
					throw new NotImplementedException();
				case McDataType.Boolean:
					// bool.Parse ignores case and surrounding white space. Any text other than
					// true or false throws FormatException.
					obj = bool.Parse(strVal);
					break;
				case McDataType.Card:
					// Card and String values are kept as the given string, with no conversion.
					obj = strVal;
					break;
				case McDataType.Complex:
					throw new NotImplementedException();
				case McDataType.Currency:
					// These Parse calls use the invariant culture, as ConvertToString does when
					// writing, so "1234.5" is read the same whatever the thread culture is.
					obj = decimal.Parse(strVal, CultureInfo.InvariantCulture);
					break;
				case McDataType.DateTime:
					// DateTime.Parse reads the text with the current thread culture.
					obj = DateTime.Parse(strVal);
					break;
				case McDataType.Decimal:
					obj = decimal.Parse(strVal, CultureInfo.InvariantCulture);
					break;
				case McDataType.Double:
					obj = double.Parse(strVal, CultureInfo.InvariantCulture);
					break;
				case McDataType.Enum:
					// Enum has no reader here. The "<int>N</int>" text that ConvertToString writes
					// for multi-value enums cannot be turned back into an object by this method.
					throw new NotImplementedException();
				case McDataType.File:
					throw new NotImplementedException();
				case McDataType.Guid:
					// The Guid constructor accepts the standard textual layouts, with or without
					// braces or hyphens. Other text throws FormatException.
					obj = new Guid(strVal);
					break;
				case McDataType.Identifier:
					throw new NotImplementedException();
				case McDataType.Integer:
					// int.Parse uses the current culture and throws OverflowException for values
					// outside the Int32 range.
					obj = int.Parse(strVal);
					break;
				case McDataType.Link:
					throw new NotImplementedException();
				case McDataType.MultiReference:
					throw new NotImplementedException();
				case McDataType.Reference:
					obj = PrimaryKeyId.Parse(strVal);
					break;
				case McDataType.ReferencedField:
					throw new NotImplementedException();
				case McDataType.String:
					obj = strVal;
					break;
			}

			// Null here only for data types that have no case in the switch.
			return obj;
		}

		/// <summary>
		/// Gets the name of the XML qualified.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns></returns>
		public static XmlQualifiedName GetXmlQualifiedName(string metaClass, string fieldName)
		{
			if (metaClass == null)
			{
				throw new ArgumentNullException("metaClass");
			}
			if (fieldName == null)
			{
				throw new ArgumentNullException("fieldName");
			}
			return GetXmlQualifiedName(DataContext.Current.GetMetaClass(metaClass).Fields[fieldName]);
		}

		/// <summary>
		/// Gets the name of the XML qualified.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <returns></returns>
		public static XmlQualifiedName GetXmlQualifiedName(MetaField field)
		{
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}

			// Card, File, Identifier, String and any other unlisted data type fall to the default
			// and map to xs:string.
			switch (field.GetMetaType().McDataType)
			{
				case McDataType.Aggregation:
					// An aggregation is named after its target class plus "Entity" in the
					// mediachase namespace. For example, a target class "Address" gives
					// "AddressEntity".
					return new XmlQualifiedName(field.AggregationToMetaClassName + "Entity", PropertyValueUtil.NsMediachaseNet);
				case McDataType.BackReference:
					throw new NotImplementedException();
				case McDataType.Boolean:
					return new XmlQualifiedName("boolean", PropertyValueUtil.NsXMLSchema);
				case McDataType.Complex:
					throw new NotImplementedException();
				case McDataType.Currency:
					return new XmlQualifiedName("decimal", PropertyValueUtil.NsXMLSchema);
				case McDataType.DateTime:
					return new XmlQualifiedName("dateTime", PropertyValueUtil.NsXMLSchema);
				case McDataType.Decimal:
					return new XmlQualifiedName("decimal", PropertyValueUtil.NsXMLSchema);
				case McDataType.Double:
					return new XmlQualifiedName("double", PropertyValueUtil.NsXMLSchema);
				case McDataType.Enum:
					// ContainsKey is tested first, so GetValue is read only when the attribute
					// exists. A missing MultiValue attribute means a single value. The ArrayOfInt
					// type matches the repeated "<int>" elements that ConvertToString writes for a
					// collection.
					if (field.Attributes.ContainsKey("MultiValue") && field.Attributes.GetValue<bool>("MultiValue"))
					{
						return new XmlQualifiedName("ArrayOfInt", PropertyValueUtil.NsMediachaseNet);
					}
					else
					{
						return new XmlQualifiedName("int", PropertyValueUtil.NsXMLSchema);
					}
				case McDataType.Guid:
					return new XmlQualifiedName("guid", PropertyValueUtil.NsMicrosoftCom);
				case McDataType.Integer:
					return new XmlQualifiedName("int", PropertyValueUtil.NsXMLSchema);
				case McDataType.Link:
					throw new NotImplementedException();
				case McDataType.MultiReference:
					throw new NotImplementedException();
				case McDataType.Reference:
					return new XmlQualifiedName("PrimaryKeyId", PropertyValueUtil.NsMediachaseNet);
				case McDataType.ReferencedField:
					// ReferencedField throws NotSupportedException, while the other unmapped data
					// types here throw NotImplementedException.
					throw new NotSupportedException();
				default:
					return new XmlQualifiedName("string", PropertyValueUtil.NsXMLSchema);
			}
		}

		/// <summary>
		/// Gets the type of the CLR.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns></returns>
		public static Type GetClrType(string metaClass, string fieldName)
		{
			if (metaClass == null)
			{
				throw new ArgumentNullException("metaClass");
			}
			if (fieldName == null)
			{
				throw new ArgumentNullException("fieldName");
			}
			return GetClrType(DataContext.Current.GetMetaClass(metaClass).Fields[fieldName]);
		}

		/// <summary>
		/// Gets the type of the CLR.
		/// </summary>
		/// <param name="field">The <see cref="MetaField"/> field.</param>
		/// <returns></returns>
		public static Type GetClrType(MetaField field)
		{
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}

			// Nullable fields map value types to their Nullable<T> form, for example Integer to
			// int?. Types that are already reference types, such as string, EntityObject, FileInfo
			// and int[], are the same in both branches.
			if (field.IsNullable)
			{
				// This branch has no case for BackReference, Link, MultiReference or
				// ReferencedField. For nullable fields of those types, control leaves the switch
				// and the method returns typeof(object) instead of throwing as the other branch
				// does.
				switch (field.GetMetaType().McDataType)
				{
					case McDataType.Aggregation:
						return typeof(EntityObject);
					case McDataType.Boolean:
						return typeof(bool?);
					case McDataType.Card:
						return typeof(string);
					case McDataType.Currency:
						return typeof(decimal?);
					case McDataType.DateTime:
						return typeof(DateTime?);
					case McDataType.Decimal:
						return typeof(decimal?);
					case McDataType.Double:
						return typeof(double?);
					case McDataType.Enum:
						// The same MultiValue test as in GetXmlQualifiedName decides between int[]
						// and a single int. A multi-value enum stays int[] whether or not the
						// field is nullable.
						if (field.Attributes.ContainsKey("MultiValue") && field.Attributes.GetValue<bool>("MultiValue"))
						{
							return typeof(int[]);
						}
						else
						{
							return typeof(int?);
						}
					case McDataType.File:
						return typeof(FileInfo);
					case McDataType.Guid:
						return typeof(Guid?);
					case McDataType.Identifier:
						return typeof(string);
					case McDataType.Integer:
						return typeof(int?);
					case McDataType.Reference:
						return typeof(PrimaryKeyId?);
					case McDataType.String:
						return typeof(string);
				}
			}
			else
			{
				switch (field.GetMetaType().McDataType)
				{
					case McDataType.Aggregation:
						return typeof(EntityObject);
					case McDataType.BackReference:
						return typeof(EntityObject[]);
					case McDataType.Boolean:
						return typeof(bool);
					case McDataType.Card:
						return typeof(string);
					case McDataType.Currency:
						return typeof(decimal);
					case McDataType.DateTime:
						return typeof(DateTime);
					case McDataType.Decimal:
						return typeof(decimal);
					case McDataType.Double:
						return typeof(double);
					case McDataType.Enum:
						if (field.Attributes.ContainsKey("MultiValue") && field.Attributes.GetValue<bool>("MultiValue"))
						{
							return typeof(int[]);
						}
						else
						{
							return typeof(int);
						}
					case McDataType.File:
						return typeof(FileInfo);
					case McDataType.Guid:
						return typeof(Guid);
					case McDataType.Identifier:
						return typeof(string);
					case McDataType.Integer:
						return typeof(int);
					case McDataType.Link:
						throw new NotImplementedException();
					case McDataType.MultiReference:
						throw new NotImplementedException();
					case McDataType.Reference:
						return typeof(PrimaryKeyId);
					case McDataType.ReferencedField:
						throw new NotSupportedException();
					case McDataType.String:
						return typeof(string);
				}
			}

			// Reached when a data type has no case in the chosen branch, and typeof(object) is
			// returned as the fallback.
			return typeof(object);
		}
	}
}
