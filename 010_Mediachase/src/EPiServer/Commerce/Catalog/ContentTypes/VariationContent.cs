using System;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// A variation (a sellable entry) as a content item.
    /// </summary>
    [Serializable]
    public class VariationContent : EntryContentBase
    {
    }
}
