using System;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// A catalog node as a content item.
    /// </summary>
    [Serializable]
    public class NodeContent : NodeContentBase
    {
    }
}
