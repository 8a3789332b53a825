using System;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// This enum defines access type. This enum can be combined by Or bit operator.
	/// </summary>
	[Flags]
	public enum SqlBlobAccess
	{
		/// <summary>
		/// Defines read access.
		/// </summary>
		Read = 1,
		/// <summary>
		/// Defines write access.
		/// </summary>
		Write = 2,
		/// <summary>
		/// Defines read-write access.
		/// </summary>
		ReadWrite = 3
	}
}
