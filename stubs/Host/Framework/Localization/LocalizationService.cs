// Stands in for the CMS host framework: the translated strings of the user interface, read from the XML language files
// of the program's language folder (lang/ in the site's root, or beside a program's assemblies).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EPiServer.ServiceLocation;

namespace EPiServer.Framework.Localization
{
    /// <summary>
    /// The strings of every lang/*.xml file: <c>&lt;languages&gt;&lt;language id="en"&gt;</c> holds an element for each
    /// part of a key, so the key "/Welvoria/Home/PopularSearches" is the text of
    /// <c>&lt;Welvoria&gt;&lt;Home&gt;&lt;PopularSearches&gt;</c>; names are compared without case. A key is looked up in
    /// the language of the user interface, then in its parent languages, then in English; a key no file holds answers
    /// the fallback it is given, or the key itself when none is given.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class LocalizationService
    {
        /// <summary>The language of the texts used when the user interface's language has none.</summary>
        private const string FallbackLanguage = "en";

        private static readonly Lazy<Dictionary<string, string>> Texts = new Lazy<Dictionary<string, string>>(Load);

        /// <summary>Gets the service for code that does not have one injected.</summary>
        public static LocalizationService Current { get; } = new LocalizationService();

        /// <summary>Gets the string for <paramref name="resourceKey"/> in the current UI culture.</summary>
        public string GetString(string resourceKey)
        {
            return GetString(resourceKey, resourceKey);
        }

        /// <summary>Gets the string for <paramref name="resourceKey"/> in the current UI culture, or <paramref name="fallback"/>.</summary>
        public string GetString(string resourceKey, string fallback)
        {
            return LoadString(CultureInfo.CurrentUICulture, resourceKey) ?? fallback;
        }

        /// <summary>Gets the translation of <paramref name="resourceKey"/> for <paramref name="culture"/>, or null.</summary>
        protected virtual string LoadString(CultureInfo culture, string resourceKey)
        {
            if (string.IsNullOrEmpty(resourceKey))
            {
                return null;
            }
            string text;
            for (var language = culture; language != null && language.Name.Length > 0; language = language.Parent)
            {
                if (Texts.Value.TryGetValue(Key(language.Name, resourceKey), out text))
                {
                    return text;
                }
            }
            return Texts.Value.TryGetValue(Key(FallbackLanguage, resourceKey), out text) ? text : null;
        }

        private static string Key(string language, string resourceKey)
        {
            return (language + resourceKey.TrimEnd('/')).ToLowerInvariant();
        }

        private static Dictionary<string, string> Load()
        {
            var texts = new Dictionary<string, string>();
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang");
            if (!Directory.Exists(folder))
            {
                return texts;
            }
            foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
            {
                foreach (var language in XDocument.Load(file).Root.Elements("language"))
                {
                    foreach (var text in language.Descendants().Where(e => !e.HasElements))
                    {
                        var path = text.AncestorsAndSelf().TakeWhile(e => e != language).Reverse().Select(e => e.Name.LocalName);
                        texts[Key((string)language.Attribute("id"), "/" + string.Join("/", path))] = text.Value;
                    }
                }
            }
            return texts;
        }
    }
}
