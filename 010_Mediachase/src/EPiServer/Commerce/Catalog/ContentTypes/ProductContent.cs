using System;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// A product (an entry with variations) as a content item.
    /// </summary>
    [Serializable]
    public class ProductContent : EntryContentBase
    {
    }
}
