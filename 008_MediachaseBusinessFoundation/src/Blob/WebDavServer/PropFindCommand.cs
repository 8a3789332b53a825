using System.Globalization;
using System.Text;
using System.Web;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	public class PropFindCommand : Command
	{
		public PropFindCommand(HttpRequest request, HttpResponse response)
			: base(request, response) { }

		/// <summary>
		/// Answers with the properties of the blob as a single-response multistatus.
		/// </summary>
		public override void Run(Resource resource)
		{
			DateTimeFormatInfo dateTimeFormatInfo = new CultureInfo("en-US", false).DateTimeFormat;

			StringBuilder sb = new StringBuilder();
			sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			sb.Append("<D:multistatus xmlns:D=\"DAV:\"><D:response>");
			sb.AppendFormat("<D:href>{0}</D:href>", HttpUtility.HtmlEncode(Request.Url.AbsolutePath));
			sb.Append("<D:propstat><D:prop>");
			sb.AppendFormat("<D:displayname>{0}</D:displayname>", HttpUtility.HtmlEncode(resource.FileName));
			sb.AppendFormat(CultureInfo.InvariantCulture, "<D:getcontentlength>{0}</D:getcontentlength>", resource.ContentLength);
			sb.AppendFormat("<D:getcontenttype>{0}</D:getcontenttype>", HttpUtility.HtmlEncode(resource.ContentType));
			sb.AppendFormat("<D:getlastmodified>{0}</D:getlastmodified>", resource.Modified.ToString(dateTimeFormatInfo.RFC1123Pattern, dateTimeFormatInfo));
			sb.AppendFormat("<D:creationdate>{0}</D:creationdate>", resource.Modified.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
			sb.Append("<D:resourcetype/>");
			sb.Append("<D:supportedlock><D:lockentry><D:lockscope><D:exclusive/></D:lockscope><D:locktype><D:write/></D:locktype></D:lockentry></D:supportedlock>");
			sb.Append("</D:prop><D:status>HTTP/1.1 200 OK</D:status></D:propstat>");
			sb.Append("</D:response></D:multistatus>");

			Response.ContentType = "text/xml";
			Response.ContentEncoding = Encoding.UTF8;
			SetStatus(207, "Multi-Status");
			Response.Write(sb.ToString());
		}
	}
}
