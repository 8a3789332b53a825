using System;
using System.Globalization;
using System.Text;
using System.Web;
using System.Xml;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	public class LockCommand : Command
	{
		public LockCommand(HttpRequest request, HttpResponse response)
			: base(request, response) { }

		/// <summary>
		/// Takes an exclusive write lock for the owner named in the request body, for the seconds of the
		/// Timeout header (an hour when none is given), and answers with the lock discovery.
		/// </summary>
		public override void Run(Resource resource)
		{
			string owner = string.Empty;
			if (Request.ContentLength > 0)
			{
				XmlDocument body = new XmlDocument();
				body.XmlResolver = null;
				body.Load(Request.InputStream);
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(body.NameTable);
				nsmgr.AddNamespace("D", "DAV:");
				XmlNode ownerNode = body.SelectSingleNode("//D:owner", nsmgr);
				if (ownerNode != null)
					owner = ownerNode.InnerText;
			}

			long timeout = 3600;
			string timeoutHeader = Request.Headers["Timeout"];
			if (!String.IsNullOrEmpty(timeoutHeader) && timeoutHeader.StartsWith("Second-", StringComparison.OrdinalIgnoreCase))
				long.TryParse(timeoutHeader.Substring("Second-".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out timeout);

			Lock newLock = resource.AddLock(owner, timeout);

			StringBuilder sb = new StringBuilder();
			sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			sb.Append("<D:prop xmlns:D=\"DAV:\"><D:lockdiscovery><D:activelock>");
			sb.Append("<D:locktype><D:write/></D:locktype><D:lockscope><D:exclusive/></D:lockscope><D:depth>0</D:depth>");
			sb.AppendFormat("<D:owner>{0}</D:owner>", HttpUtility.HtmlEncode(newLock.Owner));
			sb.AppendFormat(CultureInfo.InvariantCulture, "<D:timeout>Second-{0}</D:timeout>", newLock.Timeout);
			sb.AppendFormat("<D:locktoken><D:href>{0}</D:href></D:locktoken>", newLock.Token);
			sb.Append("</D:activelock></D:lockdiscovery></D:prop>");

			AddHeader("Lock-Token", "<" + newLock.Token + ">");
			Response.ContentType = "text/xml";
			Response.ContentEncoding = Encoding.UTF8;
			SetStatus(200, "OK");
			Response.Write(sb.ToString());
		}
	}
}
