/*
 * Thrown by the HTTP module when a multipart post exceeds the configured kilobyte limit and no
 * redirect URL is set.
 */
using System;

namespace Mediachase.FileUploader
{
	public class PostSizeLimitException : Exception
	{
		#region PostSizeLimitException
		/// <summary>
		/// Initializes a new instance of the <see cref="PostSizeLimitException"/> class.
		/// </summary>
		public PostSizeLimitException()
			: base("The post size limit exceeded.")
		{

		}
		#endregion
	}
}
