using EPiServer.Events.Clients;

namespace Mediachase.Commerce.Catalog.Events
{
	/// <summary>
	/// Provides information on the deleting of a <see cref="Mediachase.Commerce.Catalog.Category"/>.
	/// </summary>
	public partial class DeletedNodeEventArgs : NodeEventArgs
	{
        /// <summary>
        /// Gets the identifier of the category that is deleted.
        /// </summary>
        /// <value>The deleted category's id.</value>
        public int NodeId { get; }

        /// <summary>
        /// Gets the id of the deleted node's parent node.
        /// </summary>
        /// <value>The id of the deleted node's parent node.</value>
        public int ParentNodeId { get; }        

        /// <summary>
        /// Gets the id of the catalog where the category was deleted from.
        /// </summary>
        /// <value>The catalog from where the deleted category was deleted.</value>
        public int CatalogId { get; }


        /// <summary>
		/// Initializes a new instance of the <see cref="DeletedNodeEventArgs"/> class.
		/// </summary>
        /// <param name="nodeId">The id of the deleted node.</param>
        /// <param name="parentNodeId">The id of the node's parent node</param>
		/// <param name="catalogId">The id of the catalog.</param>
		public DeletedNodeEventArgs(int nodeId, int parentNodeId, int catalogId) : this(new NodeChange(ChangeType.Deleted, nodeId, parentNodeId, catalogId))
        {
	    }
	}
}
