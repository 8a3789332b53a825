/*
 * Parses decimal, double and int strings strictly for a culture, and converts a serialized string
 * into a meta field's typed value. Each TryParse…ExactCulture method first lets the framework
 * parse with NumberStyles.Number. It then runs IsNumericValueWellFormattedForCulture, which
 * rejects misplaced group separators and, for integers, any decimal separator. The meta field
 * conversion handles dictionary, enum and string dictionary types as '|' separated lists and sends
 * the rest to ParseSimpleMetaFieldValue. Exceptions there are logged and turned into null.
 */
using Mediachase.MetaDataPlus.Configurator;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EPiServer.Logging;

namespace Mediachase.MetaDataPlus.Extensions
{
    public static class StringExtensions
    {
        private static readonly ILogger Logger = LogManager.GetLogger();

        /// <summary>
        /// Parses value to decimal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="culture">The culture to parse value for. Decimal separator must be used according to the specified culture</param>
        /// <param name="result">The result.</param>
        /// <returns><c>true</c> if value is parsed properly; otherwise <c>false</c></returns>
        public static bool TryParseDecimalExactCulture(this string value, CultureInfo culture, out decimal result)
        {
            // result is set before any check, so every false return leaves it at 0.
            result = default(decimal);

            if (String.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // NumberStyles.Number lets the framework accept group separators in any position, for
            // example "1,2,3" in en-US. The layout check after it is what makes the parse strict.
            if (!Decimal.TryParse(value, NumberStyles.Number, culture, out var val))
            {
                return false;
            }

            // Passing true allows at most one decimal separator and checks only the digits before
            // it.
            if (!IsNumericValueWellFormattedForCulture(value, culture, true))
            {
                return false;
            }

            result = val;

            return true;
        }

        /// <summary>
        /// Parses value to double.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="culture">The culture to parse value for. Decimal separator must be used according to the specified culture</param>
        /// <param name="result">The result.</param>
        /// <returns><c>true</c> if value is parsed properly; otherwise <c>false</c></returns>
        public static bool TryParseDoubleExactCulture(this string value, CultureInfo culture, out double result)
        {
            result = 0;

            if (String.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            if (!Double.TryParse(value, NumberStyles.Number, culture, out var val))
            {
                return false;
            }

            if (!IsNumericValueWellFormattedForCulture(value, culture, true))
            {
                return false;
            }

            result = val;

            return true;
        }

        /// <summary>
        /// Parses value to int.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="culture">The culture to parse value for. Decimal separator must be used according to the specified culture</param>
        /// <param name="result">The result.</param>
        /// <returns><c>true</c> if value is parsed properly; otherwise <c>false</c></returns>
        public static bool TryParseIntegerExactCulture(this string value, CultureInfo culture, out int result)
        {
            result = 0;

            if (String.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // NumberStyles.Number allows a decimal point, so Int32.TryParse accepts "5.0" in
            // en-US. Passing false to the layout check then rejects any decimal separator, so that
            // value fails.
            if (!Int32.TryParse(value, NumberStyles.Number, culture, out var val))
            {
                return false;
            }

            if (!IsNumericValueWellFormattedForCulture(value, culture, false))
            {
                return false;
            }

            result = val;

            return true;
        }

        public static object GetSerializedMetaFieldValue(this string value, MetaField metaField)
        {
            // Null or empty strings yield null before the field type is looked at.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return GetMetaFieldTypeValue(value, metaField);
        }

        private static object GetMetaFieldTypeValue(string value, MetaField metaField)
        {
            object result = null;
            try
            {
                switch (metaField.DataType)
                {
                    case MetaDataType.DictionaryMultiValue:
                    case MetaDataType.EnumMultiValue:

                        // The array from the parser is stored as is, and an empty array becomes
                        // null.
                        var dictionaryMultiValue = ParseDictionaryMultiValue(value, metaField);
                        if (dictionaryMultiValue.Any())
                        {
                            result = dictionaryMultiValue;
                        }

                        break;
                    case MetaDataType.StringDictionary:
                        var stringDictionary = ParseStringDictionary(value);
                        if(stringDictionary.Count > 0)
                        {
                            result = stringDictionary;
                        }

                        break;
                    default:
                        result = MetaDataTypes.ParseSimpleMetaFieldValue(MetaDataContext.DefaultCurrent, metaField, value);
                        break;
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex.Message, ex);
            }

            return result;
        }

        private static MetaStringDictionary ParseStringDictionary(string fieldValue)
        {
            var stringDictionary = new MetaStringDictionary();
            // Segments with no ';' or with more than one are dropped. Each kept segment's two
            // parts become a key and a value, so "k;v" maps k to v.
            var pairs = fieldValue.Split('|').Where(x => x.Split(';').Length == 2);

            foreach (var pair in pairs)
            {
                stringDictionary.Add(pair.Split(';')[0], pair.Split(';')[1]);
            }

            return stringDictionary;
        }

        private static MetaDictionaryItem[] ParseDictionaryMultiValue(string fieldValue, MetaField metaField)
        {
            var enumParsed = new List<MetaDictionaryItem>();
            var elementValueTable = fieldValue.Split('|');
            for (int j = 0; j < elementValueTable.Length; j++)
            {
                var val = elementValueTable[j];
                // Case-insensitive match on item value. An unknown non-empty value is added to the
                // field's dictionary as a side effect, and its item is included only if the
                // returned key is above 0 and below the dictionary count.
                var dictionaryElement = metaField.Dictionary.Cast<MetaDictionaryItem>()
                    .FirstOrDefault(i => i.Value.Equals(val, StringComparison.OrdinalIgnoreCase));
                if (dictionaryElement != null)
                {
                    enumParsed.Add(dictionaryElement);
                }
                else
                {
                    if (!String.IsNullOrEmpty(val))
                    {
                        // Add dictionary value
                        var key = metaField.Dictionary.Add(val);
                        if (key > 0 && key <= metaField.Dictionary.Count - 1)
                        {
                            dictionaryElement = metaField.Dictionary[key];
                            enumParsed.Add(dictionaryElement);
                        }
                    }
                }
            }

            return enumParsed.ToArray();
        }
        /// <summary>
        /// Worked for en-US with checkDecimal true: "1,234.56" has one decimal separator and is cut
        /// to "1,234". That splits into "1" and "234"; the first part is 1 to 3 characters and the
        /// rest exactly 3, so it passes. "12,34" fails because "34" is not 3 long. Only the first
        /// entry of NumberGroupSizes is used as the group length.
        /// </summary>
        private static bool IsNumericValueWellFormattedForCulture(string value, CultureInfo culture, bool checkDecimal)
        {
            var defaultNumberGroupSize = culture.NumberFormat.NumberGroupSizes;
            var decimalSeperator = culture.NumberFormat.NumberDecimalSeparator;
            var thousandSeperator = culture.NumberFormat.NumberGroupSeparator;
            var numberOfDecimalPoints = CountOccurrences(value, decimalSeperator);

            // For decimal and double, more than one decimal separator fails the value.
            if (CheckDecimalSeperatorExistsNoMoreThanOnce(checkDecimal, numberOfDecimalPoints))
            {
                return false;
            }

            // For integers, any decimal separator fails the value.
            if (CheckDecimalSeperatorExists(checkDecimal, numberOfDecimalPoints))
            {
                return false;
            }

            // Only the part before the decimal separator is checked for group separators; the
            // fraction is dropped here.
            if (numberOfDecimalPoints == 1)
            {
                var indexOfSeperator = value.IndexOf(decimalSeperator);
                value = value.Substring(0, indexOfSeperator);
            }

            // A value without group separators, like "1234.5", needs no further layout check.
            if (CountOccurrences(value, thousandSeperator) == 0)
            {
                return true;
            }

            var parts = value.Split(new[] { thousandSeperator }, StringSplitOptions.None);

            if (parts.Length < 2)
            {
                return false;
            }

            var thousandSeperatorLength = defaultNumberGroupSize[0];

            return CheckFirstThousandSeperatorisCorrect(parts, thousandSeperatorLength) &&
                   CheckAllThousandSeperatorOccurencesHaveCorrectLength(parts, thousandSeperatorLength);
        }

        private static bool CheckDecimalSeperatorExistsNoMoreThanOnce(bool checkDecimal, int numberOfDecimalPoints)
        {
            if (!checkDecimal)
            {
                return false;
            }

            return numberOfDecimalPoints > 1;
        }

        private static bool CheckDecimalSeperatorExists(bool checkDecimal, int numberOfDecimalPoints)
        {
            if (checkDecimal)
            {
                return false;
            }

            return numberOfDecimalPoints > 0;
        }

        private static bool CheckFirstThousandSeperatorisCorrect(IList<string> parts, int thousandSeperatorLength)
        {
            // The leading group must be non-empty and no longer than the group size, so ",123" and
            // "1234,567" fail in en-US.
            return parts[0].Length != 0 && parts[0].Length <= thousandSeperatorLength;
        }

        private static bool CheckAllThousandSeperatorOccurencesHaveCorrectLength(IEnumerable<string> parts, int thousandSeperatorLength)
        {
            // Every group after the first must be exactly the group size.
            return parts.Skip(1).All(oneSection => oneSection.Length == thousandSeperatorLength);
        }

        private static int CountOccurrences(string str, string chr)
        {
            // Counts the characters that Replace removes, which equals the number of occurrences
            // only for a one-character separator; a two-character separator counts two per
            // occurrence.
            return str.Length - str.Replace(chr, "").Length;
        }
    }
}
