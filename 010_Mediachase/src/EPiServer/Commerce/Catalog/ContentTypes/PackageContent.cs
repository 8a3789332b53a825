using System;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// A package (entries sold as one item) as a content item.
    /// </summary>
    [Serializable]
    public class PackageContent : EntryContentBase
    {
    }
}
