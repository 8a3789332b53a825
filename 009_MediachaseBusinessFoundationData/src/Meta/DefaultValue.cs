/*
 * Turns a meta field's DefaultValue text into a typed value chosen by the field's data type.
 * Evaluate switches on McDataType and hands off to one private parser per type. Most parsers
 * return null for an empty default string. The numeric, date and boolean parsers fall back to
 * zero, false or the current time on text they cannot parse, while the Guid and single-value enum
 * parsers throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mediachase.BusinessFoundation.Data.Meta 
{
	public static class DefaultValue 
	{
		public static object Evaluate(Management.MetaField field) 
		{
			switch (field.GetMetaType().McDataType) 
			{
				case Management.McDataType.Boolean:
					return EvaluateBoolean(field);
				case Management.McDataType.Currency:
					return EvaluateCurrency(field);
				case Management.McDataType.DateTime:
					return EvaluateDateTime(field);
				case Management.McDataType.Double:
					return EvaluateDouble(field);
				case Management.McDataType.Guid:
					return EvaluateGuid(field);
				case Management.McDataType.Integer:
					return EvaluateInteger(field);
				case Management.McDataType.String:
					return EvaluateString(field);
				case Management.McDataType.File:
					return null;
				case Management.McDataType.Enum:
					return EvaluateEnum(field);
				case Management.McDataType.Reference:
					// Reference fields share the integer parser, so their default is read as an
					// integer id.
					return EvaluateInteger(field);
				case Management.McDataType.Decimal:
					return EvaluateDecimal(field);
				default:
					return null;
			}
		}

		private static object EvaluateDecimal(Management.MetaField field)
		{
			if (field.DefaultValue != string.Empty)
			{
				decimal value;
				if (decimal.TryParse(field.DefaultValue, out value))
					return value;
				// The current culture is tried first and the invariant culture second; text that
				// fails both, such as "abc", yields decimal.Zero rather than null.
				if (decimal.TryParse(field.DefaultValue, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out value))
					return value;
				return decimal.Zero;
			}
			else
				return null;
		}

		private static object EvaluateEnum(Management.MetaField field)
		{
			Management.AttributeCollection attr = field.Attributes;

            // A referenced field reads MultiValue from its meta type's attributes instead of its
            // own.
            if (field.IsReferencedField)
                attr = field.GetMetaType().Attributes;

            // Multi-value enums always return an int array, even for an empty default. Entries are
            // split on comma, semicolon or pipe and unparseable ones are dropped, so "1;x|3" gives
            // {1, 3}. A single-value default goes through int.Parse, which throws on non-numeric
            // text.
            if (attr.ContainsKey("MultiValue") && attr.GetValue<bool>("MultiValue"))
			{
				List<int> resultList = new List<int>();
				if (field.DefaultValue != string.Empty)
				{
					string[] values = field.DefaultValue.Split(new char[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string v in values)
					{		
						int value;
						if (int.TryParse(v, out value))
							resultList.Add(value);
					}
				}
				return resultList.ToArray();
			}
			else if (field.DefaultValue != string.Empty) 
				return int.Parse(field.DefaultValue);
			else
				return null;
		}

		static object EvaluateString(Management.MetaField field) 
		{
			if (field.DefaultValue != string.Empty) 
			{
				//check on N'...'
				int firstIndex = field.DefaultValue.IndexOf('\'');
				int lastIndex = field.DefaultValue.LastIndexOf('\'');
				// Takes the text between the first and last single quote and unescapes doubled
				// quotes: N'it''s' has quotes at 1 and 7, so Substring(2, 5) gives it''s, then
				// it's. Text without a quoted pair is returned as is.
				if (firstIndex != -1 && lastIndex > firstIndex) 
					return field.DefaultValue.Substring(firstIndex + 1, lastIndex - firstIndex -1).Replace("''", "'");
				else
					return field.DefaultValue;
			}
			else 
				return null;
		}

		static object EvaluateInteger(Management.MetaField field) 
		{
			if (field.DefaultValue != string.Empty) 
			{
				int val;
				if (int.TryParse(field.DefaultValue, out val))
					return val;
				else
					return 0;
			}
			else 
				return null;
		}

		static object EvaluateGuid(Management.MetaField field) 
		{
			if (field.DefaultValue != string.Empty) 
			{
				// NEWID() in any case gives a new Guid on each evaluation; other text goes to the
				// Guid constructor, which throws if it is malformed.
				if (string.Compare(field.DefaultValue, "NEWID()", StringComparison.InvariantCultureIgnoreCase) == 0)
					return Guid.NewGuid();

				if (field.DefaultValue != string.Empty)
					return new Guid(field.DefaultValue);
				else
					return Guid.Empty;
			}				
			else 
				return null;
		}

		static object EvaluateDouble(Management.MetaField field)
		{
			if (field.DefaultValue != string.Empty) 
			{
				double value;
				if (double.TryParse(field.DefaultValue, out value))
					return value;
				if (double.TryParse(field.DefaultValue, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out value))
					return value;
				return default(double);
			}
			else	
				return null;
		}

		static object EvaluateDateTime(Management.MetaField field) 
		{
			if (field.DefaultValue != string.Empty) 
			{
				// GETDATE() and GETUTCDATE() match in any case and give local or UTC now; text
				// that neither culture can parse also becomes local now.
				if (string.Compare(field.DefaultValue, "GETDATE()", true) == 0)
					return DateTime.Now;
				if (string.Compare(field.DefaultValue, "GETUTCDATE()", true) == 0)
					return DateTime.UtcNow;

                if (field.DefaultValue != string.Empty)
				{
					DateTime value;
					if (DateTime.TryParse(field.DefaultValue, out value))
						return value;
					if (DateTime.TryParse(field.DefaultValue, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out value))
						return value;
				}
				return DateTime.Now;
			}			
			else	
				return null;
		}

		static object EvaluateCurrency(Management.MetaField field)
		{
			if (field.DefaultValue != string.Empty) 
			{
				decimal value;
				if (decimal.TryParse(field.DefaultValue, out value))
					return value;
				if (decimal.TryParse(field.DefaultValue, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out value))
					return value;
				return decimal.Zero;
			}				
			else	
				return null;
		}

		static object EvaluateBoolean(Management.MetaField field) 
		{
			if (field.DefaultValue != string.Empty) 
			{
				int value;
				bool boolVal;
				// Integers are tried first, so "0" is false and "5" is true; then "true" or
				// "false" in any case; anything else is false.
				if (int.TryParse(field.DefaultValue, out value))
					return value != 0;
				else if (bool.TryParse(field.DefaultValue, out boolVal))
					return boolVal;
				else
					return false;
			}				
			else	
				return null;
		}
	}
}
