using System;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// A download that ends with an HTTP status: Code is the status code, Message its description.
	/// </summary>
	public class BlobDownloadException : Exception
	{
		private int _code;

		public BlobDownloadException(int code, string message)
			: base(message)
		{
			this._code = code;
		}

		public int Code
		{
			get { return this._code; }
		}
	}
}
