namespace Mediachase.Commerce.Catalog.Events
{
    public partial class DeletedNodeEventArgs
    {
        /// <summary>
        /// Initializes the event of one deleted node.
        /// </summary>
        public DeletedNodeEventArgs(NodeChange nodeChange)
            : base(DeletedEventName, new[] { nodeChange }, false)
        {
            NodeId = nodeChange.NodeId;
            ParentNodeId = nodeChange.ParentNodeId;
            CatalogId = nodeChange.CatalogId;
        }
    }
}
