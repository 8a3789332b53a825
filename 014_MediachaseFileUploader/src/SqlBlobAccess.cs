using System;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Specifies what kind of operation is needed with Database BLOB
	/// </summary>
	[Flags]
	public enum SqlBlobAccess
	{
		/// <summary>
		/// Access to BLOB only to read it
		/// </summary>
		Read = 0x0001,
		/// <summary>
		/// Access to BLOB only to write to it
		/// </summary>
		Write = 0x0002,
		/// <summary>
		/// Access to BLOB both to read and write to it
		/// </summary>
		ReadWrite = Read | Write,
	}
}
