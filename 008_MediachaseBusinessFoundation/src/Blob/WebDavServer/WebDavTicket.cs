using System;
using System.Text;
using System.Web;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	/// <summary>
	/// Addresses a blob in a WebDAV URL: the authentication key, the storage provider and the blob
	/// uid, packed into one URL path segment.
	/// </summary>
	public class WebDavTicket
	{
		private const char Separator = '\n';

		public WebDavTicket(string authKey, string provider, Guid uid)
		{
			AuthKey = authKey;
			Provider = provider;
			Uid = uid;
		}

		public string AuthKey { get; private set; }
		public string Provider { get; private set; }
		public Guid Uid { get; private set; }

		/// <summary>
		/// Gets the URL path segment of the ticket.
		/// </summary>
		public string CreateUrl()
		{
			string text = (AuthKey ?? string.Empty) + Separator + Provider + Separator + Uid.ToString("N");
			return HttpServerUtility.UrlTokenEncode(Encoding.UTF8.GetBytes(text));
		}

		/// <summary>
		/// Reads a ticket from its URL path segment; null when the segment is not a ticket.
		/// </summary>
		public static WebDavTicket Parse(string url)
		{
			if (String.IsNullOrEmpty(url))
				return null;

			byte[] data;
			try
			{
				data = HttpServerUtility.UrlTokenDecode(url);
			}
			catch (FormatException)
			{
				return null;
			}
			if (data == null)
				return null;

			string[] parts = Encoding.UTF8.GetString(data).Split(Separator);
			Guid uid;
			if (parts.Length != 3 || !Guid.TryParse(parts[2], out uid))
				return null;

			return new WebDavTicket(parts[0], parts[1], uid);
		}
	}
}
