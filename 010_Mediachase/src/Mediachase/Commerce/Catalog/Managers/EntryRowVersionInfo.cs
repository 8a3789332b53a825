using System;
using System.Data;
using System.Linq;
using EPiServer;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// Defines the available versions of a CatalogEntry row.
	/// </summary>
	internal class EntryRowVersionInfo : CatalogItemRowVersionInfo<CatalogEntryDto.CatalogEntryRow>
	{
		/// <summary>
		/// Reads the specified row.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="dataVersion">The data version.</param>
		public override void Read(CatalogEntryDto.CatalogEntryRow row, DataRowVersion dataVersion)
		{
			// The base class reads its shared fields first; the fields below are read from the
			// same row version, so Original and Current reads can differ.
			base.Read(row, dataVersion);
			CatalogEntryDto.CatalogEntryDataTable table = (CatalogEntryDto.CatalogEntryDataTable)row.Table;
			// Before commit, an added row may still carry a placeholder id; OnCommitNewRow
			// replaces it after commit.
			Id = GetValue<int>(row, table.CatalogEntryIdColumn, dataVersion);
			CatalogId = GetValue<int>(row, table.CatalogIdColumn, dataVersion);
			Code = GetValue<string>(row, table.CodeColumn, dataVersion);
			ContentGuid = GetValue<Guid>(row, table.ContentGuidColumn, dataVersion);
		}

		/// <summary>
		/// Evaluates whether the row has row changes.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		protected override bool EvaluateHasAssociatedChange(CatalogEntryDto.CatalogEntryRow row)
		{
			// Any related row that is not Unchanged (added, modified or deleted) counts as a
			// change to the entry. The checks stop at the first hit, so the base check is tried
			// before the entry's own related tables.
			if (base.EvaluateHasAssociatedChange(row)
				|| row.GetCatalogAssociationRows().Any(x => x.RowState != DataRowState.Unchanged)
				|| row.GetCatalogItemSeoRows().Any(x => x.RowState != DataRowState.Unchanged)
				|| row.EvaluateItemAssetChange()
				|| row.GetNodeEntryRelationRows().Any(x => x.RowState != DataRowState.Unchanged)
				|| row.GetSalePriceRows().Any(x => x.RowState != DataRowState.Unchanged)
				|| row.GetVariationRows().Any(x => x.RowState != DataRowState.Unchanged))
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
		protected override void OnCommitNewRow(CatalogEntryDto.CatalogEntryRow row)
		{
			// Runs once the added row is committed. At that point the row holds its database id,
			// so Id is refreshed from it.
			Id = row.CatalogEntryId;
		}
	}
}
