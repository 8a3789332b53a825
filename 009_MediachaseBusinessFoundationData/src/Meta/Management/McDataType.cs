using System;
using Mediachase.BusinessFoundation.Data.Meta.Management;


namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// This enum defines types of values in meta model.
	/// </summary>
	public enum McDataType
	{
		/// <summary>
		/// Only Decimal is added after the others, so existing members keep their implicit values;
		/// inserting earlier would renumber stored values.
		/// </summary>
		Integer,
		DateTime,
		Guid,
		Double,
		Currency,
		Boolean,
		String,
		File,
		Enum,
		Reference,
		ReferencedField,
		BackReference,
		Card,
		Identifier,
		Link,
		Aggregation,
		Complex,
		MultiReference,
		Decimal,
		PrimaryKeyId,
		Text,
		Binary,
		Money,
		Float,
		BitMask,
		ManyObject,
		Object,
		LongString,
		/// <summary>
		/// A 64-bit integer; no type the meta model registers has it.
		/// </summary>
		LongInteger,
		/// <summary>
		/// The identifier types; the same as <see cref="Identifier"/>.
		/// </summary>
		Identity = Identifier
	}
}
