/*
 * Answers a WebDAV HEAD request with the resource's content type, last-modified date, status 200
 * and content length, writing no body.
 */
using System.Web;
using System.Globalization;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	public class HeadCommand : Command
	{
		public HeadCommand(HttpRequest request, HttpResponse response)
			:base(request, response){}

		public override void Run(Resource resource)
		{
			Response.ContentType = resource.ContentType;
            // A fixed en-US culture keeps the RFC 1123 date independent of the server's current
            // culture.
            System.Globalization.DateTimeFormatInfo dateTimeFormatInfo = new CultureInfo("en-US", false).DateTimeFormat;
            AddHeader("Last-Modified", resource.Modified.ToString(dateTimeFormatInfo.RFC1123Pattern, dateTimeFormatInfo));
			SetStatus(200, "OK");
			AddHeader("Content-Length", resource.ContentLength.ToString());
		}			
	}
}
