namespace EPiServer.Business.Commerce.ContentProviders
{
    /// <summary>
    /// Commerce content for the root of the commerce content, above the catalogs.
    /// </summary>
    public class CommerceRootContent : CommerceContent
    {
    }
}
