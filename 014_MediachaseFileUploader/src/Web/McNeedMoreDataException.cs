using System;

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// Thrown inside the multipart parser when the buffered chunk ends before a line or boundary
	/// does; the parser then waits for the next chunk.
	/// </summary>
	internal class McNeedMoreDataException : Exception
	{
	}
}
