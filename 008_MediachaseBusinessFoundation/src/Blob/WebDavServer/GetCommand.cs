using System.Globalization;
using System.IO;
using System.Web;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	public class GetCommand : Command
	{
		public GetCommand(HttpRequest request, HttpResponse response)
			: base(request, response) { }

		/// <summary>
		/// Sends the blob content with its type, length and modification date.
		/// </summary>
		public override void Run(Resource resource)
		{
			Response.ContentType = resource.ContentType;
			DateTimeFormatInfo dateTimeFormatInfo = new CultureInfo("en-US", false).DateTimeFormat;
			AddHeader("Last-Modified", resource.Modified.ToString(dateTimeFormatInfo.RFC1123Pattern, dateTimeFormatInfo));
			SetStatus(200, "OK");

			using (Stream stream = resource.OpenRead())
			{
				stream.CopyTo(Response.OutputStream);
			}
		}
	}
}
