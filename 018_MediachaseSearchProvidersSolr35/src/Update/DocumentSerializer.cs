using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

namespace Mediachase.Search.Providers.Solr35.Update
{
    /// <summary>
    /// Serializes ISearchDocument instances into XML for submission to Solr.
    /// </summary>
    internal static class DocumentSerializer
    {
        /// <summary>Represents an empty collection of field values.</summary>
        private static readonly object[] NoValues = new object[0];

        /// <summary>Serialize a document.</summary>
        /// <param name="document">The document to be serialized.</param>
        /// <param name="appName">An optional name to be included in the document serialization.</param>
        /// <returns>The serialized document.</returns>
        public static XElement Serialize(ISearchDocument document, string appName)
        {
            // Each value becomes its own "field" element with the same name attribute, which is
            // how a multi-valued field is sent in the XML.
            var serializedDocument = new XElement("doc");

            if (!string.IsNullOrEmpty(appName))
            {
                // This adds an extra "_appname" field ahead of the document fields, but only when
                // a name is given.
                serializedDocument.Add(new XElement("field", new XAttribute("name", "_appname"), new XText(appName)));
            }

            int fieldCount = document.FieldCount;
            for (int i = 0; i < fieldCount; i++)
            {
                var field = document[i];

                // Names are lowercased to match the lowercased names used in queries and sorting.
                var name = new XAttribute("name", field.Name.ToLowerInvariant());
                foreach (object value in GetValues(field))
                {
                    var text = SerializeValue(value);
                    serializedDocument.Add(new XElement("field", name, text));
                }
            }

            return serializedDocument;
        }

        /// <summary>Flattens the values of a field to a standard enumerable type to simplify processing elsewhere.</summary>
        /// <param name="field">The field with values.</param>
        /// <returns>An enumerable of all the values.</returns>
        private static IEnumerable GetValues(ISearchField field)
        {
            // Values is checked before Value, so when both are set, Value is ignored. A field with
            // neither produces no elements.
            if (field.Values != null)
            {
                return GetValues(field.Values);
            }

            if (field.Value != null)
            {
                return new[] { field.Value }.AsEnumerable();
            }

            // No value
            return NoValues.AsEnumerable();
        }

        private static IEnumerable GetValues(Array array)
        {
            IEnumerable results = null;

            // A single-item array whose only item is itself an array is unwrapped, and this
            // repeats through each level. For example, a one-item array holding [[1,2]] gives 1
            // and 2.
            if (array.Length == 1)
            {
                Array innerArray = array.GetValue(0) as Array;
                if (innerArray != null)
                {
                    results = GetValues(innerArray);
                }
            }

            if (results == null)
            {
                results = EnumerateArray(array);
            }

            return results;
        }

        private static IEnumerable EnumerateArray(Array array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                object item = array.GetValue(i);
                // Null items are skipped, because SerializeValue calls GetType on each value and
                // would throw on null.
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        /// <summary>Converts an individual field value into a type that is consumable in XML.</summary>
        /// <param name="value">The value.</param>
        /// <returns>A string representation.</returns>
        private static XText SerializeValue(object value)
        {
            string text = value as string;
            if (text == null)
            {
                var valueType = value.GetType();

                var underlyingType = Nullable.GetUnderlyingType(valueType) ?? valueType;
                if (underlyingType == typeof(DateTime))
                {
                    // The time is written as-is with a "Z" suffix and is not converted to UTC
                    // first, so the caller must pass UTC times.
                    text = ((DateTime)value).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (underlyingType == typeof(bool))
                {
                    text = (bool)value ? "true" : "false";
                }
                else
                {
                    var converter = TypeDescriptor.GetConverter(valueType);
                    try
                    {
                        // Converting with the invariant culture keeps decimals as "1.5" on every
                        // server locale.
                        text = converter.ConvertToInvariantString(value);
                    }
                    catch (NotSupportedException)
                    {
                        throw new Exception("Cannot serialize field value of type " + value.GetType());
                    }
                }
            }

            return new XText(text);
        }
    }
}
