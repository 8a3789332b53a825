using System;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Flags enum: options combine with bitwise OR.
	/// </summary>
	[Flags]
	public enum MetaObjectOptions
	{
		/// <summary>
		/// Default equals LoadCardProperties, so default loading always includes card fields.
		/// </summary>
		Default = LoadCardProperties,
		None = 0,
		/// <summary>
		/// Loads the card properties for MetaObjects that have references to cards.
		/// Card's fields are loaded using Functions.MetaObject_SelectReference stored procedure.
		/// </summary>
		LoadCardProperties = 1,
	}
}
