/*
 * Exception whose message names the rejected temp storage path and points to the httpFile section
 * of Web.config.
 */
using System;

namespace Mediachase.FileUploader
{
	public class InvalidTempStoragePath : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidTempStoragePath"/> class.
		/// </summary>
		/// <param name="FilePath">The file path.</param>
		public InvalidTempStoragePath(string FilePath)
			: base(String.Format(
			"Invalid Temp Storage Path: '{0}'. Please check Web.config, section httpFile.", FilePath))
		{
		}
	}
}
