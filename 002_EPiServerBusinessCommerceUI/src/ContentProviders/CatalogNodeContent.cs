namespace EPiServer.Business.Commerce.ContentProviders
{
    /// <summary>
    /// Commerce content for a catalog node.
    /// </summary>
    public class CatalogNodeContent : CommerceContent
    {
    }
}
