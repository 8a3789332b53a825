/*
 * Adds string helpers for parsing simple flat JSON objects, stripping HTML and making
 * case-insensitive checks. ParseJsonToDictionary reads the search filter maps written into query
 * strings, and StripHtmlTagsButSkipBRTag builds on StripHtmlTags.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EPiServer.Business.Commerce.Welvoria.Extensions
{
    /// <summary>
    /// Extented methods for .Net string object
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Matches one "key":"value" pair whose closing quote is followed by ,\" or }, so only
        /// string values are picked up.
        /// </summary>
        private static readonly Regex RegexPattern =
            new Regex(@"""(?<key>.+?)"":""(?<value>.*?)""(?=(,"")|(}))", RegexOptions.Compiled);

        private static Regex regexAllHtmlTags = new Regex(@"<(.|\n)*?>", RegexOptions.Compiled);

        private static Regex regexBrTag = new Regex(@"<br\s*[\/]*?>", RegexOptions.IgnoreCase);

        public static Dictionary<string, string> ParseJsonToDictionary(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            Match m = RegexPattern.Match(json);
            var dics = new Dictionary<string, string>();
            while (m.Success)
            {
                string key = m.Groups["key"].Value;
                string value = m.Groups["value"].Value;
                // A repeated key makes Dictionary.Add throw an ArgumentException.
                dics.Add(key, value);

                m = m.NextMatch();
            }

            return dics;
        }

        public static string StripHtmlTags(this string source)
        {
            // The lazy match removes each span from '<' to the next '>', newlines included.
            return regexAllHtmlTags.Replace(source, string.Empty);
        }

        public static string StripHtmlTagsButSkipBRTag(this string source)
        {
            // Line breaks such as <br>, <BR /> or <br/> are swapped for a marker, every other tag
            // is stripped, and the marker becomes "<br/>". Example: "a<BR >b<p>c</p>" gives
            // "a<br/>bc".
            return regexBrTag.Replace(source, "#@!$br!@#").StripHtmlTags().Replace("#@!$br!@#", "<br/>");
        }

        /// <summary>
        /// Whether the string contains the value, ignoring case.
        /// </summary>
        public static bool ContainsIgnoreCase(this string source, string value)
        {
            // Uses an ordinal comparison, so the result does not depend on the current culture.
            return source.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
