// Stands in for the CMS host framework: the translated strings of the user interface.
using System.Globalization;
using EPiServer.ServiceLocation;

namespace EPiServer.Framework.Localization
{
    /// <summary>
    /// The host's translation files are not part of the program, so no string is translated: a
    /// look-up answers the fallback it is given, or the key itself when none is given.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class LocalizationService
    {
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

        /// <summary>Gets the translation of <paramref name="resourceKey"/> for <paramref name="culture"/>, or null; there are none here.</summary>
        protected virtual string LoadString(CultureInfo culture, string resourceKey)
        {
            return null;
        }
    }
}
