using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
using Mediachase.Commerce.DateTimeConverters;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    /// <summary>
    /// Reads the values of child elements and attributes of the catalog import XML.
    /// </summary>
    internal static class XElementExtensions
    {
        /// <summary>
        /// Gets the value of the named child element, or null when there is none.
        /// </summary>
        public static string Get(this XElement element, string name)
        {
            return element.Element(name)?.Value;
        }

        /// <summary>
        /// Gets the value of the named child element; a missing or empty value gives null.
        /// </summary>
        public static string GetStringOrNull(this XElement element, string name)
        {
            var value = element.Get(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// Gets the value of the named child element; a missing element gives an empty string.
        /// </summary>
        public static string GetStringOrEmpty(this XElement element, string name)
        {
            return element.Get(name) ?? string.Empty;
        }

        /// <summary>
        /// Gets the value of the named attribute, or null when there is none.
        /// </summary>
        public static string GetAttribute(this XElement element, string name)
        {
            return element.Attribute(name)?.Value;
        }

        /// <summary>
        /// Gets the child elements with the given name.
        /// </summary>
        public static IEnumerable<XElement> GetChildren(this XElement element, string name)
        {
            return element.Elements(name);
        }

        /// <summary>
        /// Converts the value of the named child element to the given type; a missing or bad value throws.
        /// </summary>
        public static T GetAs<T>(this XElement element, string name)
        {
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(Required(element, name));
        }

        /// <summary>
        /// Gets the named child element as a boolean; a missing or bad value throws.
        /// </summary>
        public static bool GetBool(this XElement element, string name)
        {
            return bool.Parse(Required(element, name));
        }

        /// <summary>
        /// Gets the named child element as a boolean; a missing or bad value gives false.
        /// </summary>
        public static bool GetBoolOrDefault(this XElement element, string name)
        {
            bool.TryParse(element.Get(name), out var result);
            return result;
        }

        /// <summary>
        /// Gets the named child element as an integer; a missing or bad value throws.
        /// </summary>
        public static int GetInt(this XElement element, string name)
        {
            return int.Parse(Required(element, name), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the named child element as an integer; a missing or bad value gives 0.
        /// </summary>
        public static int GetIntOrDefault(this XElement element, string name)
        {
            int.TryParse(element.Get(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result);
            return result;
        }

        /// <summary>
        /// Gets the named child element as a decimal; a missing or bad value throws.
        /// </summary>
        public static decimal GetDecimal(this XElement element, string name)
        {
            return decimal.Parse(Required(element, name), NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the named child element as a decimal; a missing or bad value gives 0.
        /// </summary>
        public static decimal GetDecimalOrDefault(this XElement element, string name)
        {
            decimal.TryParse(element.Get(name), NumberStyles.Number, CultureInfo.InvariantCulture, out var result);
            return result;
        }

        /// <summary>
        /// Gets the named child element as a double; a missing or bad value gives 0.
        /// </summary>
        public static double GetDoubleOrDefault(this XElement element, string name)
        {
            double.TryParse(element.Get(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var result);
            return result;
        }

        /// <summary>
        /// Gets the named child element as a UTC date; a missing or bad value throws.
        /// </summary>
        public static DateTime GetDateTimeUtc(this XElement element, string name)
        {
            if (!DateTimeHandling.TryParseToUtc(Required(element, name), out var result))
            {
                throw new FormatException($"The element '{name}' does not hold a date.");
            }
            return result;
        }

        /// <summary>
        /// Gets the named child element as a UTC date; a missing or bad value gives the default date.
        /// </summary>
        public static DateTime GetDateTimeUtcOrDefault(this XElement element, string name)
        {
            return DateTimeHandling.TryParseToUtc(element.Get(name), out var result) ? result : default(DateTime);
        }

        /// <summary>
        /// Gets the named child element as a UTC date; a missing or bad value gives null.
        /// </summary>
        public static DateTime? GetDateTimeUtcOrNull(this XElement element, string name)
        {
            return DateTimeHandling.TryParseToUtc(element.Get(name), out var result) ? result : null;
        }

        private static string Required(XElement element, string name)
        {
            var value = element.Get(name);
            if (value == null)
            {
                throw new FormatException($"The element '{element.Name}' has no '{name}' element.");
            }
            return value;
        }
    }
}
