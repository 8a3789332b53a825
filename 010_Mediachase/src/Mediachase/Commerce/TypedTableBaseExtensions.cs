/*
 * Extension methods that inspect pending DataRow edits. One lists the columns whose current value
 * differs from the original in modified rows of a typed table. The other tells whether a single
 * row's CatalogId changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace Mediachase.Commerce
{
    internal static class TypedTableBaseExtensions
    {
        /// <summary>
        /// Returns changed column names for the modified TypedTableBase.
        /// This which can be used for detecting which columns are changed
        /// for newly inserted and updated rows.
        /// </summary>
        internal static IEnumerable<string> ColumnNamesWithChanges<TRow>(this TypedTableBase<TRow> table)
            where TRow : DataRow
        {
            // Because this is an iterator, the null check runs only when the result is enumerated.
            if (table == null)
            {
                yield break;
            }

            var changes = table.GetChanges() as TypedTableBase<TRow>;

            // GetChanges returns null when nothing is pending, and the cast yields null if the
            // copy is not typed, so either case gives an empty sequence.
            if (changes == null)
            {
                yield break;
            }

            // Added rows have no original version to compare against, so only modified rows are
            // read.
            var rowsWithChange = changes.Where(row => row.RowState == DataRowState.Modified);

            foreach (var rowWithChange in rowsWithChange)
            {
                for (int i = 0; i < rowWithChange.Table.Columns.Count; i++)
                {
                    if (rowWithChange[i].ToString() != rowWithChange[i, DataRowVersion.Original].ToString())
                    {
                        // A column is yielded once per row that changed it, so two rows changing
                        // Name give "Name" twice.
                        yield return rowWithChange.Table.Columns[i].ColumnName;
                    }
                }
            }
        }

        internal static bool CatalogIdChanged(this DataRow dataRow)
        {
            if (!dataRow.Table.Columns.Contains("CatalogId"))
            {
                return false;
            }

            // Added and unchanged rows report false here.
            if (dataRow.RowState != DataRowState.Modified)
            {
                return false;
            }

            return !Equals(dataRow["CatalogId"], dataRow["CatalogId", DataRowVersion.Original]);
        }
    }
}
