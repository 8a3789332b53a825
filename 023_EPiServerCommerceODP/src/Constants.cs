/*
 * Holds the appSettings key names for scoped market configuration, plus the separators: a dot
 * before a scope name and a semicolon between listed values.
 */
namespace EPiServer.Commerce.ODP
{
    internal static class Constants
    {
        internal const string EndpointUrlKey = "episerver:odp.EndpointUrl";
        internal const string AccessKey = "episerver:odp.AccessKey";
        internal const string MarketIdsKey = "episerver:odp.MarketIds";
        internal const string CatalogsKey = "episerver:odp.Catalogs";

        internal const char ScopeSeparator = '.';
        internal const char ValueSeparator = ';'; // catalog, market info separator
    }
}
