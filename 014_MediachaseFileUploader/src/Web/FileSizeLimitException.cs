/*
 * Exception type whose single constructor supplies a fixed file-size-limit message.
 */
using System;

namespace Mediachase.FileUploader.Web
{
	public class FileSizeLimitException : Exception
	{
		public FileSizeLimitException() : base("The file size limit exceeded.")
		{
		}
	}
}
