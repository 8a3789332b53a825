/*
 * Bound from the Commerce configuration section; the single flag defaults to false.
 */
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog.Internal
{
    [Options(ConfigurationSection = "Commerce")]
    public class UriValidationOptions
    {
        public bool UseLessStrictEntryUriSegmentValidation { get; set; }
    }
}
