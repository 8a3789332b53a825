/*
 * Streams a stored file, chosen by the "FileUid" query value, back to the browser. The file is
 * sent as an attachment, except that image content requested with mode=image is served inline
 * under a restrictive Content-Security-Policy. The file name is URL path encoded for every browser
 * except Gecko. The body is copied in fixed-size chunks, and the response is then ended.
 */
using System;
using System.Globalization;
using System.IO;
using Mediachase.BusinessFoundation.Data.Meta;
using FileInfo = Mediachase.BusinessFoundation.Data.Meta.FileInfo;

namespace Mediachase.Commerce.Manager.Apps.MetaDataBase.MetaUI.Pages.Public
{
	public class DownloadFile : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// A missing FileUid or one that is not in Guid format throws here.
			Guid fileUid = new Guid(Request["FileUid"]);

			FileInfo fi = new FileInfo(fileUid);
			Response.ContentType = fi.ContentType;
			Response.Clear();
			// nosniff stops browsers from guessing a content type other than the stored one.
			Response.AddHeader("X-Content-Type-Options", "nosniff");

            // Use inline for previewing images
			if (Request["mode"] == null || Request["mode"].ToLowerInvariant() != "image" || !IsImageContentType(fi.ContentType))
			{
				Response.AddHeader("content-disposition", string.Format(CultureInfo.InvariantCulture, "attachment; filename=\"{0}\"", GetNameForCurrentBrowser(fi.Name)));
			}
			else
			{
				// The sandbox policy allows only images and inline styles, so inline content
				// cannot run scripts.
				Response.AddHeader("Content-Security-Policy", "default-src 'none'; img-src 'self' data:; style-src 'unsafe-inline'; sandbox");
				Response.AddHeader("content-disposition", string.Format(CultureInfo.InvariantCulture, "inline; filename=\"{0}\"", GetNameForCurrentBrowser(fi.Name)));
			}

			WriteStream(fi);
			// Response.End stops further page processing after the file bytes.
			Response.End();
		}

		private static bool IsImageContentType(string contentType)
		{
			// Trimming and an ordinal case-insensitive prefix match let " IMAGE/png" count as an
			// image.
			return !String.IsNullOrEmpty(contentType) && contentType.Trim().StartsWith("image/", StringComparison.OrdinalIgnoreCase);
		}

		private string GetNameForCurrentBrowser(string name)
		{
			// For example, a browser reported as "Gecko" gets "my file.txt" as is; others get the
			// spaces encoded as "%20".
			if (Request.Browser.Browser.ToLower() == "gecko")
			{
				return name;
			}
			else
			{
				return System.Web.HttpContext.Current.Server.UrlPathEncode(name);
			}
		}

		private void WriteStream(FileInfo fi)
		{
			// The copy uses a 1000-byte buffer, so a 2500-byte file takes three reads of 1000,
			// 1000 and 500 bytes, then a final read that returns 0.
			int bufferSize = 1000;
			byte[] buffer = new byte[bufferSize];

			int bytesRead;

			using (Stream inputStream = fi.OpenRead())
			{
				Stream os = Response.OutputStream;

				do
				{
					bytesRead = inputStream.Read(buffer, 0, bufferSize);
					// On the final pass zero bytes are written, then the loop ends.
					os.Write(buffer, 0, bytesRead);
				}
				while (bytesRead > 0);
			}
		}
	}
}
