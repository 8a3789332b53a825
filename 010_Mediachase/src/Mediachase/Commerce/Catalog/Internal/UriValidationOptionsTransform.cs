/*
 * Sets UseLessStrictEntryUriSegmentValidation from an app setting; the one-argument overload reads
 * ConfigurationManager.AppSettings, while the internal overload accepts any settings collection.
 */
using Mediachase.Commerce.Internal;
using System.Collections.Specialized;
using System.Configuration;

namespace Mediachase.Commerce.Catalog.Internal
{
    internal static class UriValidationOptionsTransform
    {
        public static void Transform(UriValidationOptions options)
        {
            Transform(options, ConfigurationManager.AppSettings);
        }

        internal static void Transform(UriValidationOptions options, NameValueCollection settings)
        {
            var reader = new ConfigurationReader(settings);
            // When ReadBool returns null the option becomes false, overwriting any earlier value.
            options.UseLessStrictEntryUriSegmentValidation = reader.ReadBool("episerver:commerce.UseLessStrictEntryUriSegmentValidation") ?? false;
        }
    }
}
