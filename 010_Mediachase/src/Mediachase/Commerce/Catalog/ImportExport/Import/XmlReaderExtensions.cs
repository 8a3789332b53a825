/*
 * XmlReader helpers for streaming import: position checks by element local name, and attribute
 * readers that return a fallback instead of throwing when the attribute is missing or does not
 * parse.
 */
using System.Globalization;
using System.Xml;
using Mediachase.Commerce.DateTimeConverters;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal static class XmlReaderExtensions
    {
        public static bool AtEnd(this XmlReader reader, string element)
        {
            return reader.NodeType == XmlNodeType.EndElement && At(reader, element);
        }

        public static bool At(this XmlReader reader, string element)
        {
            // Compares only the local name, case-sensitively, so any namespace prefix is ignored.
            return reader.LocalName.Equals(element);
        }

        /// <summary>
        /// A missing or unparsable attribute yields the current UTC time, so a value is always
        /// returned.
        /// </summary>
        public static System.DateTime GetDateTimeUtcOrNow(this XmlReader reader, string attributeName)
        {
            return DateTimeHandling.TryParseToUtc(reader.GetAttribute(attributeName), out var result) ? result : System.DateTime.UtcNow;
        }

        public static System.DateTime? GetDateTimeUtcOrNull(this XmlReader reader, string attributeName)
        {
            return DateTimeHandling.TryParseToUtc(reader.GetAttribute(attributeName), out System.DateTime result) ? result : null;
        }

        public static int GetIntOrDefault(this XmlReader reader, string attributeName)
        {
            // Uses the invariant culture with integer style only, so "12" gives 12, while "1,200"
            // or a missing attribute gives 0.
            int.TryParse(reader.GetAttribute(attributeName), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result);
            return result;
        }

        public static bool GetBoolOrDefault(this XmlReader reader, string attributeName)
        {
            // Only "true" or "false", in any letter case, parse; anything else, including 1 or a
            // missing attribute, returns false.
            bool.TryParse(reader.GetAttribute(attributeName), out var result);
            return result;
        }
    }
}
