using System;
using System.Data;

namespace Mediachase.Data.Provider.Internal.Extensions
{
	/// <summary>
	/// Reads of <see cref="DataRow"/> columns.
	/// </summary>
	public static class DataRowExtensions
	{
		/// <summary>
		/// Gets a date column, stored in UTC, as a UTC <see cref="DateTime"/>; null for a database null.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="columnName">The column name.</param>
		public static DateTime? GetDateTimeUtc(this DataRow row, string columnName)
		{
			object value = row[columnName];
			return value == DBNull.Value ? null : DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc);
		}
	}
}
