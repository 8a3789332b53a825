using System;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	/// <summary>
	/// A WebDAV request that ends with an HTTP status: Code is the status code, Message its description.
	/// </summary>
	public class WebDavServerException : Exception
	{
		private int _code;

		public WebDavServerException(int code, string message)
			: base(message)
		{
			_code = code;
		}

		public int Code
		{
			get { return _code; }
		}
	}
}
