using System;
using System.Data;
using System.Linq.Expressions;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Provides type safety accessors to <see cref="DataRow"/>.
    /// </summary>
    public static class TypedDataRowExtensions
    {
        /// <summary>
        /// Gets the specified part of current <see cref="DataRow"/>.
        /// </summary>
        /// <typeparam name="TRow">The type of the row.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="row">The row.</param>
        /// <param name="property">The expression that identifies the part of the row to retrive.</param>
        /// <returns>The specified part of the row.</returns>
        public static TValue Get<TRow, TValue>(this TRow row, Expression<Func<TRow, TValue>> property)
            where TRow : DataRow
        {
            // The null flag is discarded, so a null column comes back as whatever the helper
            // returns for it.
            bool _;

            return row.TryGet(property, out _);
        }

        /// <summary>
        /// Gets the specified part of current <see cref="DataRow"/>.
        /// </summary>
        /// <typeparam name="TRow">The type of the row.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="row">The row.</param>
        /// <param name="property">The expression that identifies the part of the row to retrive.</param>
        /// <param name="isNull">When this method returns, contains <c>true</c> if the specified part was null; otherwise <c>false</c>.</param>
        /// <returns>The specified part of the row.</returns>
        public static TValue TryGet<TRow, TValue>(this TRow row, Expression<Func<TRow, TValue>> property, out bool isNull)
            where TRow : DataRow
        {
            // Checked here so the error names the row rather than failing inside the expression
            // helper.
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            return DataRowExpressionHelper<TRow>.TryGet(row, property, out isNull);
        }

        /// <summary>
        /// Sets a specified value to the specified part of current row.
        /// </summary>
        /// <typeparam name="TRow">The type of the row.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="row">The row.</param>
        /// <param name="property">The expression that identifies the part to be set.</param>
        /// <param name="value">The value to be set to the specified part.</param>
        /// <returns>Same as the input <paramref name="row"/>.</returns>
        public static TRow Set<TRow, TValue>(this TRow row, Expression<Func<TRow, TValue>> property, TValue value)
            where TRow : DataRow
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            // Null reference values are passed with the null flag set so the helper can store a
            // database null.
            return DataRowExpressionHelper<TRow>.Set(row, property, value, value == null);
        }

        /// <summary>
        /// Sets a specified value (nullable) to the specified part (non-nullable) of current row.
        /// </summary>
        /// <typeparam name="TRow">The type of the row.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="row">The row.</param>
        /// <param name="property">The expression that identifies the part to be set.</param>
        /// <param name="value">The value to be set to the specified part.</param>
        /// <returns>Same as the input <paramref name="row"/>.</returns>
        public static TRow Set<TRow, TValue>(this TRow row, Expression<Func<TRow, TValue>> property, TValue? value)
            where TRow : DataRow
            where TValue : struct
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            // An empty nullable passes the struct default together with the null flag, so the
            // column is stored as null rather than zero.
            return DataRowExpressionHelper<TRow>.Set(row, property, value.GetValueOrDefault(), !value.HasValue);
        }

        /// <summary>
        /// Copies the value from another row to target row.
        /// </summary>
        /// <typeparam name="TRow">The type of the row.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="target">The target row.</param>
        /// <param name="property">The expression that identifies the part to be copied.</param>
        /// <param name="source">The source row.</param>
        internal static void CopyFrom<TRow, TValue>(this TRow target, Expression<Func<TRow, TValue>> property, TRow source)
            where TRow : DataRow
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            bool isNull;
            // Reading the null flag together with the value lets a null in the source stay null in
            // the target instead of becoming a default.
            var value = DataRowExpressionHelper<TRow>.TryGet(source, property, out isNull);
            DataRowExpressionHelper<TRow>.Set(target, property, value, isNull);
        }
    }
}
