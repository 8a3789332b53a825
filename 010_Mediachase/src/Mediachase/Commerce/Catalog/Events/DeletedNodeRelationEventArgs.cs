/*
 * Describes a removed parent-to-child node relation; the change goes to the base as its first
 * argument, and its ids are copied into this object.
 */
namespace Mediachase.Commerce.Catalog.Events
{
	public class DeletedNodeRelationEventArgs : DeletedRelationEventArgs
	{
		public int ChildNodeId { get; }

		public int ParentNodeId { get; }

		/// <summary>
		/// Child comes before parent here, the reverse of NodeRelationChange's parameter order.
		/// </summary>
		public DeletedNodeRelationEventArgs(int childNodeId, int parentNodeId, int catalogId) : this(
			new NodeRelationChange(ChangeType.Deleted, parentNodeId, childNodeId, catalogId))
		{ }

		public DeletedNodeRelationEventArgs(NodeRelationChange nodeRelationChange) : base(nodeRelationChange, null, null)
		{
			if (nodeRelationChange == null) { return; }

			ChildNodeId = nodeRelationChange.ChildNodeId;
			ParentNodeId = nodeRelationChange.ParentNodeId;
			CatalogId =  nodeRelationChange.CatalogId;
		}
	}
}
