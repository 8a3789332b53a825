/*
 * Records the state of one catalog association row, and of its linked entry-association rows, for
 * the base version-tracking class. Read takes the parent entry id and association id from the
 * requested row version. It then scans the dataset's CatalogEntryAssociation table for rows
 * carrying that association id and keeps each child entry id with its row state. GetChildEntryIds
 * later filters those pairs by state. A change to any child row counts as a change to the
 * association.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.Managers
{
	internal class AssociationRowVersionInfo : OnCommitUpdatedRowVersionInfo<CatalogAssociationDto.CatalogAssociationRow>
	{
		/// <summary>
		/// Child entry id and row state pairs from the last Read; null until Read has run, so
		/// GetChildEntryIds must not be called before it.
		/// </summary>
		private IList<Tuple<int, DataRowState>> _childEntryChanges;

		public int ParentEntryId { get; private set; }

		/// <summary>
		/// The state argument may combine flags: Added | Deleted returns the ids of both added and
		/// deleted child rows.
		/// </summary>
		public IEnumerable<int> GetChildEntryIds(DataRowState state) => _childEntryChanges.Where(x => state.HasFlag(x.Item2)).Select(x => x.Item1);

		public override void Read(CatalogAssociationDto.CatalogAssociationRow row, DataRowVersion dataVersion)
		{
			var catalogAssociationDataTable = (CatalogAssociationDto.CatalogAssociationDataTable) row.Table;

			ParentEntryId = GetValue<int>(row, catalogAssociationDataTable.CatalogEntryIdColumn, dataVersion);
			// Id must be set before the loop, because GetChildEntryRows matches child rows against
			// it.
			Id = GetValue<int>(row, catalogAssociationDataTable.CatalogAssociationIdColumn, dataVersion);

			var childEntryChanges = new List<Tuple<int, DataRowState>>();
			var catalogEntryIdColumn = ((CatalogAssociationDto) row.Table.DataSet).CatalogEntryAssociation.CatalogEntryIdColumn;

			foreach (var entryAssociation in GetChildEntryRows(row))
			{
				// Deleted rows have no Current version, so their values are read from Original.
				var entryVersion = GetDataVersion(entryAssociation.RowState);
				var childEntryId = GetValue<int>(entryAssociation, catalogEntryIdColumn, entryVersion);
				childEntryChanges.Add(new Tuple<int, DataRowState>(childEntryId, entryAssociation.RowState));
			}

			_childEntryChanges = childEntryChanges;


			base.Read(row, dataVersion);
		}

		/// <summary>
		/// Any child row that is added, modified or deleted marks the association as changed, even
		/// when its own row is unchanged.
		/// </summary>
		protected override bool EvaluateHasAssociatedChange(CatalogAssociationDto.CatalogAssociationRow row)
			=> base.EvaluateHasAssociatedChange(row) || GetChildEntryRows(row).Any(x => x.RowState != DataRowState.Unchanged);

		protected override void OnCommitNewRow(CatalogAssociationDto.CatalogAssociationRow row)
		{
			// Takes the association id as it stands at commit for a newly added row.
			Id = row.CatalogAssociationId;
		}

		private IEnumerable<CatalogAssociationDto.CatalogEntryAssociationRow> GetChildEntryRows(CatalogAssociationDto.CatalogAssociationRow row)
		{
			var associationEntryTable = ((CatalogAssociationDto) row.Table.DataSet).CatalogEntryAssociation;
			var associationIdColumn = associationEntryTable.CatalogAssociationIdColumn;

			foreach (var entryRow in associationEntryTable)
			{
				var version = GetDataVersion(entryRow.RowState);
				if (GetValue<int>(entryRow, associationIdColumn, version) == Id)
				{
					yield return entryRow;
				}
			}
		}

		/// <summary>
		/// Original for deleted rows, Current for every other state.
		/// </summary>
		private static DataRowVersion GetDataVersion(DataRowState rowState) => rowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
	}
}
