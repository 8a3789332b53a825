using System;
using System.Data;
using System.Linq;
using EPiServer;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// Defines the available versions of a CatalogNode row.
	/// </summary>
	internal class NodeRowVersionInfo : CatalogItemRowVersionInfo<CatalogNodeDto.CatalogNodeRow>
	{
		/// <summary>
		/// Gets the parent node id.
		/// </summary>
		/// <value>The parent node id.</value>
		public int ParentNodeId { get; private set; }

		/// <summary>
		/// Reads the specified row.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="dataVersion">The data version.</param>
		public override void Read(CatalogNodeDto.CatalogNodeRow row, DataRowVersion dataVersion)
		{
			base.Read(row, dataVersion);
			CatalogNodeDto.CatalogNodeDataTable table = (CatalogNodeDto.CatalogNodeDataTable)row.Table;
			Id = GetValue<int>(row, table.CatalogNodeIdColumn, dataVersion);
			// The parent is read per version, so moving a node under another parent shows up as
			// different Original and Current values.
			ParentNodeId = GetValue<int>(row, table.ParentNodeIdColumn, dataVersion);
			CatalogId = GetValue<int>(row, table.CatalogIdColumn, dataVersion);
			Code = GetValue<string>(row, table.CodeColumn, dataVersion);
			ContentGuid = GetValue<Guid>(row, table.ContentGuidColumn, dataVersion);
		}

		/// <summary>
		/// Evaluates whether the row has row changes.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		protected override bool EvaluateHasAssociatedChange(CatalogNodeDto.CatalogNodeRow row)
		{
			// Nodes check fewer related tables than entries do: only SEO rows and assets, beyond
			// the base check.
			if (base.EvaluateHasAssociatedChange(row)
				|| row.GetCatalogItemSeoRows().Any(x => x.RowState != DataRowState.Unchanged)
				|| row.EvaluateItemAssetChange())
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Called when the commiting a new row has finished.
		/// </summary>
		/// <param name="row">The row which was commited.</param>
		/// <remarks>
		/// This method ensures that when the committed row is of state <see cref="DataRowState.Added"/>
		/// and has a default negative id that a few back-end operations are carried out to ensure that
		/// the row has the correct ID in the database.
		/// </remarks>
		protected override void OnCommitNewRow(CatalogNodeDto.CatalogNodeRow row)
		{
			// Runs once the added row is committed. At that point the row holds its database id,
			// so Id is refreshed from it.
			Id = row.CatalogNodeId;
		}
	}
}
