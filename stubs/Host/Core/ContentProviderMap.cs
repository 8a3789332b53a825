// Stands in for the CMS host framework: the content providers by name.
namespace EPiServer.Core
{
    /// <summary>
    /// Finds content providers by name. This host mounts none: all content lives in the default store.
    /// </summary>
    public class ContentProviderMap
    {
        /// <summary>The provider of this name; null when none is mounted.</summary>
        public ContentProvider GetProvider(string providerName) => null;
    }
}
