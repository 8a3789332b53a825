namespace EPiServer.Business.Commerce.ContentProviders
{
    /// <summary>
    /// Commerce content for a catalog.
    /// </summary>
    public class CatalogContent : CommerceContent
    {
    }
}
