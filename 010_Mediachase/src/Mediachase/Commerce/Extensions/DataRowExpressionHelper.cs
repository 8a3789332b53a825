using System;
using System.Data;
using System.Linq.Expressions;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Reads and writes the column behind a property of a typed data row, named by an expression such as
    /// <c>row =&gt; row.Name</c>, without the typed property's exception for a database null.
    /// </summary>
    /// <typeparam name="TRow">The typed row type.</typeparam>
    internal static class DataRowExpressionHelper<TRow> where TRow : DataRow
    {
        /// <summary>
        /// Gets the value of the column, or the default value with <paramref name="isNull"/> set when it is null.
        /// </summary>
        public static TValue TryGet<TValue>(TRow row, Expression<Func<TRow, TValue>> property, out bool isNull)
        {
            var column = GetColumn(row, property);
            isNull = row.IsNull(column);
            if (isNull)
            {
                return default(TValue);
            }

            var value = row[column];
            var type = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);
            return value is TValue typed ? typed : (TValue)Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the column to the value, or to a database null when <paramref name="isNull"/> is set.
        /// </summary>
        public static TRow Set<TValue>(TRow row, Expression<Func<TRow, TValue>> property, TValue value, bool isNull)
        {
            var column = GetColumn(row, property);
            row[column] = isNull ? DBNull.Value : value;
            return row;
        }

        private static DataColumn GetColumn<TValue>(TRow row, Expression<Func<TRow, TValue>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property of the row.", nameof(property));
            }

            var column = row.Table.Columns[member.Member.Name];
            if (column == null)
            {
                throw new ArgumentException($"The table '{row.Table.TableName}' has no column '{member.Member.Name}'.", nameof(property));
            }
            return column;
        }
    }
}
