using System.Data;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// Defines the available versions of a NodeEntryRelation row.
	/// </summary>
	internal class NodeEntryRelationRowVersionInfo : RelationRowVersionInfo<CatalogRelationDto.NodeEntryRelationRow>
	{
		/// <summary>
		/// Reads the specified row.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="dataVersion">The data version.</param>
		public override void Read(CatalogRelationDto.NodeEntryRelationRow row, DataRowVersion dataVersion)
		{
			base.Read(row, dataVersion);
			CatalogRelationDto.NodeEntryRelationDataTable table = (CatalogRelationDto.NodeEntryRelationDataTable)row.Table;
			// Here Id holds the parent node id rather than a relation id, and ChildId holds the
			// entry id. Each is read from the requested row version.
			Id = GetValue<int>(row, table.CatalogNodeIdColumn, dataVersion);
			ChildId = GetValue<int>(row, table.CatalogEntryIdColumn, dataVersion);
			CatalogId = GetValue<int>(row, table.CatalogIdColumn, dataVersion);
		}
	}
}
