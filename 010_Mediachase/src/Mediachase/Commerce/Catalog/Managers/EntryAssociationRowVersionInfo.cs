/*
 * Reads the catalog entry id, owning association id and that association's entry id from an entry
 * association row at a chosen row version. It also reports whether the row's association or
 * association type rows have changed. For deleted rows, the parent is found by searching the
 * dataset by original id instead of through the row's relation.
 */
using System.Data;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.Managers
{
	internal class EntryAssociationRowVersionInfo : RowVersionInfo<CatalogAssociationDto.CatalogEntryAssociationRow>
	{
		public int CatalogAssociationId { get; private set; }

		public int ParentEntryId { get; private set; }

		public override void Read(CatalogAssociationDto.CatalogEntryAssociationRow row, DataRowVersion dataVersion)
		{
			base.Read(row, dataVersion);
			var tbl = (CatalogAssociationDto.CatalogEntryAssociationDataTable)row.Table;
			this.Id = (int)row[tbl.CatalogEntryIdColumn, dataVersion];

			CatalogAssociationDto.CatalogAssociationRow parent = null;
			CatalogAssociationDto.CatalogAssociationDataTable parentTable = null;
			if (row.RowState == DataRowState.Deleted)
			{
				var ds = tbl.DataSet as CatalogAssociationDto;
				if (ds == null)
				{
					// Without a CatalogAssociationDto the association id and parent entry id are
					// left unset.
					return;
				}
				// If the entry relation is going to be deleted with its parent, we can get the parent by original values
				parentTable = ds.CatalogAssociation;
				// A deleted row only holds original values, so this ignores dataVersion.
				this.CatalogAssociationId = (int)row[tbl.CatalogAssociationIdColumn, DataRowVersion.Original];
				// The first matching parent wins, and the result is null if none matches.
				parent = ds.CatalogAssociation.FirstOrDefault(r =>
					(int)r[parentTable.CatalogAssociationIdColumn, GetDataRowVersionForRow(r.RowState, dataVersion)] == this.CatalogAssociationId);
			}
			else
			{
				parent = row.CatalogAssociationRow;
				parentTable = (CatalogAssociationDto.CatalogAssociationDataTable)parent.Table;
			}

			if (parent != null)
			{
				// If the parent itself is deleted, its entry id comes from its original values.
				this.ParentEntryId = (int)parent[parentTable.CatalogEntryIdColumn, GetDataRowVersionForRow(parent.RowState, dataVersion)];
			}
		}

		/// <summary>
		/// For example, a Deleted parent with Current requested gives Original, while a Modified
		/// parent gives Current.
		/// </summary>
		private DataRowVersion GetDataRowVersionForRow(DataRowState dataRowState, DataRowVersion dataVersion)
		{
			if (dataRowState == DataRowState.Deleted)
			{
				return DataRowVersion.Original;
			}
			return dataVersion;
		}

		protected override bool EvaluateHasAssociatedChange(CatalogAssociationDto.CatalogEntryAssociationRow row)
		{
			if (base.EvaluateHasAssociatedChange(row))
			{
				return true;
			}
			// Association relation changed
			if (row.CatalogAssociationRow != null && row.CatalogAssociationRow.RowState != DataRowState.Unchanged)
			{
				return true;
			}
			// Association type changed
			if (row.AssociationTypeRow != null && row.AssociationTypeRow.RowState != DataRowState.Unchanged)
			{
				return true;
			}
			// This is false only when the base check fails and both related rows are null or
			// Unchanged.
			return false;
		}
	}
}
