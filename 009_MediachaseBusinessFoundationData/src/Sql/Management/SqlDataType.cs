/*
 * SQL column data type codes stored as short values, some negative and some positive.
 */
using System;
using System.Data.Common;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// This enum defines available datatypes.
	/// </summary>
	public enum SqlDataType : short
	{
		SqlVariant = -150,
		UniqueIdentifier = -11,
		NText = -10,
		NVarchar = -9,
		NChar = -8,
		Bit = -7,
		TinyInt = -6,
		BigInt = -5,
		Image = -4,
		Varbinary = -3,
		Binary = -2,
		/// <summary>
		/// Shares -2 with Binary, so the two compare equal and ToString may return either name.
		/// </summary>
		Timestamp = -2,
		Text = -1,
		Char = 1,
		Numeric = 2,
		Decimal = 3,
		Int = 4,
		SmallInt = 5,
		Float = 6,
		Real = 7,
		Datetime = 9,
		Varchar = 12,
	}
}
