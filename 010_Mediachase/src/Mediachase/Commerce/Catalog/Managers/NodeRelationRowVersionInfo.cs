using System.Data;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// Defines the available versions of a CatalogNodeRelation row.
	/// </summary>
	internal class NodeRelationRowVersionInfo : RelationRowVersionInfo<CatalogRelationDto.CatalogNodeRelationRow>
	{
		/// <summary>
		/// Reads the specified row.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="dataVersion">The data version.</param>
		public override void Read(CatalogRelationDto.CatalogNodeRelationRow row, DataRowVersion dataVersion)
		{
			base.Read(row, dataVersion);
			CatalogRelationDto.CatalogNodeRelationDataTable table = (CatalogRelationDto.CatalogNodeRelationDataTable)row.Table;
			// Here Id holds the parent node id rather than a relation id, and ChildId holds the
			// child node id. Each is read from the requested row version.
			Id = GetValue<int>(row, table.ParentNodeIdColumn, dataVersion);
			ChildId = GetValue<int>(row, table.ChildNodeIdColumn, dataVersion);
			CatalogId = GetValue<int>(row, table.CatalogIdColumn, dataVersion);
		}
	}
}
