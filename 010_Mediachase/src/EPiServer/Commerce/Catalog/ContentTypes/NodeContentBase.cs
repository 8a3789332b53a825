using System;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// The base of catalog nodes as content items.
    /// </summary>
    [Serializable]
    public abstract class NodeContentBase : CatalogContentBase
    {
    }
}
