/*
 * Converts a serialized entry's value into the typed value a meta field expects when that value is
 * a JSON scalar (JValue). Multi-value dictionary and enum fields, and string dictionary fields,
 * are parsed from a '|' separated string. Every other type goes through
 * MetaDataTypes.ParseSimpleMetaFieldValue with the value's text form. Parse exceptions are logged
 * and yield null.
 */
using Mediachase.MetaDataPlus.Configurator;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Runtime.Serialization;
using EPiServer.Logging;

namespace Mediachase.MetaDataPlus.Extensions
{
    public static class SerializationEntryExtensions
    {
        private static readonly ILogger Logger = LogManager.GetLogger();

        public static object GetValue(this SerializationEntry serializationEntry, MetaField metaField)
        {
            // Values that are not JValue, such as arrays or already typed objects, are returned
            // unchanged without looking at the field type.
            if (!(serializationEntry.Value is JValue))
            {
                return serializationEntry.Value;
            }

            var value = serializationEntry.Value as JValue;
            // A JValue holding null, as JSON null does, yields null without consulting the field.
            if (value?.Value != null)
            {
                return GetMetaFieldTypeValue(value, metaField);
            }

            return null;
        }

        private static object GetMetaFieldTypeValue(JValue value, MetaField metaField)
        {
            object result = null;
            try
            {
                // result stays null both when a parse yields no items and when it throws, so
                // either case ends in null.
                switch (metaField.DataType)
                {
                    case MetaDataType.DictionaryMultiValue:
                    case MetaDataType.EnumMultiValue:
                        var multiValueEnum = ParseMultiValueDictionary(value, metaField);
                        // An empty item list gives null rather than an empty array.
                        if(multiValueEnum.Any())
                        {
                            result = multiValueEnum.ToArray();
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
                        result = MetaDataTypes.ParseSimpleMetaFieldValue(MetaDataContext.DefaultCurrent, metaField, value.Value.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
            }

            return result;
        }

        private static MetaStringDictionary ParseStringDictionary(JValue value)
        {
            var stringDictionary = new MetaStringDictionary();
            // Each '|' segment must split on ';' into exactly two parts. For "a;b|c|d;e;f" only
            // the pair a to b is added, and the other two segments are dropped.
            var pairs = value.Value<string>().Split('|').Where(x => x.Split(';').Length == 2);

            foreach (var pair in pairs)
            {
                stringDictionary.Add(pair.Split(';')[0], pair.Split(';')[1]);
            }

            return stringDictionary;
        }

        private static MetaDictionaryItem[] ParseMultiValueDictionary(JValue jValue, MetaField metaField)
        {
            var parsedMetaFieldDictionaryItems = new System.Collections.Generic.List<MetaDictionaryItem>();

            var dictionaryItems = jValue.Value<string>().Split('|');
            for(int i = 0; i < dictionaryItems.Length; i++)
            {
                var value = dictionaryItems[i];
                // Matches the segment against existing items by value, ignoring case, so "RED"
                // reuses an item stored as "red". Empty segments, as in "a||b", are skipped unless
                // an item with an empty value exists.
                var metaFieldDictionaryItem= metaField.Dictionary.Cast<MetaDictionaryItem>()
                    .FirstOrDefault(item => item.Value.Equals(value, System.StringComparison.OrdinalIgnoreCase));
                if(metaFieldDictionaryItem != null)
                {
                    parsedMetaFieldDictionaryItems.Add(metaFieldDictionaryItem);
                }
                else if(!string.IsNullOrEmpty(value))
                {
                    // Add dictionary value
                    var key = metaField.Dictionary.Add(value);
                    // An unmatched segment is added to the field's own dictionary, which changes
                    // it as a side effect. The returned key is used as an index only when it is
                    // above 0 and within the current count; otherwise the new value is left out of
                    // the result.
                    if (key > 0 && key <= metaField.Dictionary.Count - 1)
                    {
                        metaFieldDictionaryItem = metaField.Dictionary[key];
                        parsedMetaFieldDictionaryItems.Add(metaFieldDictionaryItem);
                    }
                }
            }

            return parsedMetaFieldDictionaryItems.ToArray();
        }
    }
}
