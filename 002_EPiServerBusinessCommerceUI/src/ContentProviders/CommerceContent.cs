using EPiServer.Core;

namespace EPiServer.Business.Commerce.ContentProviders
{
    /// <summary>
    /// Content that the commerce content provider serves (the commerce root, catalogs, nodes and entries): a page
    /// whose values, such as ProductName, stand in its property collection.
    /// </summary>
    public class CommerceContent : PageData
    {
    }
}
