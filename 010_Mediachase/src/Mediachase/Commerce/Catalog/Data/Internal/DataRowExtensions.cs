using System;
using System.Data;

namespace Mediachase.Commerce.Catalog.Data.Internal
{
    /// <summary>
    /// Extensions methods of type <see cref="DataRow"/>.
    /// </summary>
    public static class DataRowExtensions
    {
        /// <summary>
        /// Updates DataRow values if they are different.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        /// <param name="dataColumn">The data column.</param>
        public static void UpdateRowIfNeeded(this DataRow target, DataRow source, DataColumn dataColumn)
        {
            // The new value is read from the source row's column with the same name, so both rows
            // need that column.
            UpdateValueIfNeeded(target, source, dataColumn, null, (row, columnName) => row[columnName]);
        }

        /// <summary>
        /// Updates DataRow value if they are differences.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="dataColumn"></param>
        /// <param name="updatedValue"></param>
        public static void UpdateValueIfNeeded(this DataRow target, DataColumn dataColumn, object updatedValue)
        {
            UpdateValueIfNeeded(target, null, dataColumn, updatedValue, null);
        }

        /// <summary>
        /// Exactly one value source is used: either updatedValueGetter with source, or updatedValue
        /// directly. Null and DBNull are treated alike, and the cell is written only when its value
        /// actually changes, so unchanged rows keep their original state.
        /// </summary>
        static void UpdateValueIfNeeded(DataRow target, DataRow source, DataColumn dataColumn, object updatedValue, Func<DataRow, string, object> updatedValueGetter)
        {
            if (target == null)
                throw new ArgumentNullException("target");

            if (source == null && updatedValueGetter != null)
                throw new ArgumentNullException("source");

            if (dataColumn == null)
                throw new ArgumentNullException("dataColumn");

            var columnName = dataColumn.ColumnName;

            if (updatedValueGetter != null)
                updatedValue = updatedValueGetter(source, columnName);

            // Null to value: writes the value. Value to null: clears it only when the column
            // allows DBNull, otherwise the old value stays. Value to value: writes only when
            // Equals reports a difference, so an Int32 cell compared with an Int64 of the same
            // number is still overwritten.
            if (target.IsNull(columnName) && updatedValue != null && updatedValue != DBNull.Value)
                target[columnName] = updatedValue;
            else if (!target.IsNull(columnName) && (updatedValue == null || updatedValue == DBNull.Value))
            {
                // Allow null values only if data column allows null value, otherwise don't do the update.
                if (dataColumn.AllowDBNull)
                    target[columnName] = DBNull.Value;
            }
            else if (false == target[columnName].Equals(updatedValue))
                target[columnName] = updatedValue;
        }
    }
}
