namespace EPiServer.Business.Commerce.ContentProviders
{
    /// <summary>
    /// Commerce content for a catalog entry (product, variation, package or bundle).
    /// </summary>
    public class CatalogEntryContent : CommerceContent
    {
    }
}
