/*
 * Serves as an HTTP handler for uploader requests, choosing its work by the key query-string
 * value. The progress key returns upload progress as JSON. The fileslist key returns a session's
 * stored files as JSON or XML. The deletefile key releases a stored stream, download sends a
 * stored file as an attachment, and thumbnail passes the request to ImageThumbnail. Progress data
 * comes from UploadProgress.Provider and file data from TempFileStorage.Provider, both looked up
 * by GUIDs taken from the query string. Every branch except thumbnail first calls SetNoStore so
 * that repeated requests are not answered from a cache.
 */
using System;
using System.Web;
using Mediachase.FileUploader.Web;
using Mediachase.FileUploader.Web.Util;
using System.Security.Authentication;
using System.Security.Principal;
using System.Web.Security;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Drawing;


namespace Mediachase.FileUploader
{
	/// <summary>
	/// Handler for uploader actions
	/// </summary>
	public class AssemblyResourceHandler : IHttpHandler
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyResourceHandler"/> class.
        /// </summary>
        public AssemblyResourceHandler():base()
        {
        }

		/// <summary>
		/// Gets a value indicating whether another request can use the <see cref="T:System.Web.IHttpHandler"></see> instance.
		/// </summary>
		/// <returns>true if the <see cref="T:System.Web.IHttpHandler"></see> instance is reusable; otherwise, false.</returns>
		public bool IsReusable
		{
			get 
			{
				// Returning true lets ASP.NET reuse one instance across requests, which fits
				// because the handler has no fields and InnerFileCopy allocates its buffer per
				// call.
				return true;
			}
		}

		/// <summary>
		/// Enables processing of HTTP Web requests by a custom HttpHandler that implements the <see cref="T:System.Web.IHttpHandler"></see> interface.
		/// </summary>
		/// <param name="context">An <see cref="T:System.Web.HttpContext"></see> object that provides references to the intrinsic server objects (for example, Request, Response, Session, and Server) used to service HTTP requests.</param>
		public void ProcessRequest(HttpContext context) 
		{
			// Execute code only if there is need for this.
			if ( context.Request.QueryString["key"] != null )
			{
				string strRequestType = context.Request.QueryString["key"];
				if (strRequestType != null) 
				{
					// A key other than the five cases below matches nothing, so the response stays
					// empty.
					switch (strRequestType) 
					{
						case "progress":
							{
								context.Response.Cache.SetNoStore();

								// new Guid throws when progressUid is missing or is not GUID text,
								// so such a request ends with an exception instead of a JSON
								// reply.
								string strProgressUid = context.Request.QueryString["progressUid"];
								UploadProgressInfo progressInfo = UploadProgress.Provider.GetInfo(new Guid(strProgressUid));

								// Short replies carry only UploadResult, as an unquoted number: -1
								// when the provider has no record, -2 on failure and -3 on
								// complete success. Any other state produces the full object
								// below, where every value is a quoted string.
								string strRetVal = String.Empty;
								string retResult = string.Empty;
								if (progressInfo == null)
								{
									retResult = "-1";
									strRetVal = string.Format("{{\"UploadResult\":{0}}}", retResult);
								}
								else if (progressInfo.Result == UploadResult.Faulted)
								{
									retResult = "-2";
									strRetVal = string.Format("{{\"UploadResult\":{0}}}", retResult);
								} else if (progressInfo.Result == UploadResult.Succeeded)
								{
									// A result marked Succeeded still reports -2 when the byte
									// counts differ, for example 900 received of 1000 total. Only
									// equal counts give -3.
									if (progressInfo.BytesTotal != progressInfo.BytesReceived)
									{
										retResult = "-2";
										strRetVal = string.Format("{{\"UploadResult\":{0}}}", retResult);
									}
									else
									{
										retResult = "-3";
										strRetVal = string.Format("{{\"UploadResult\":{0}}}", retResult);
									}
								}
								else 
								{
									// The enum's integer value is sent as the result, but inside
									// quotes, unlike the bare numbers in the short replies.
									retResult = ((int)progressInfo.Result).ToString();
									// EstimatedTime and TimeRemaining are cut with Substring(3,
									// 5), so a value printing as 00:12:34 yields 12:34. A negative
									// TimeRemaining prints with a leading minus, such as
									// -00:00:05, and is shown as 00:00 instead.
									strRetVal = String.Format("{{\"UploadResult\":\"{0}\",\"UploadBytesReceived\":\"{1}\",\"UploadBytesTotal\":\"{2}\",\"UploadStartUpload\":\"{3}\",\"UploadEndUpload\":\"{4}\",\"UploadLastModified\":\"{5}\",\"UploadCurrentFileName\":\"{6}\", \"UploadErrorMessage\":\"{7}\",\"UploadProgress\":\"{8}\", \"UploadTransferRate\":\"{9}\",\"UploadEstimatedTime\":\"{10}\",\"UploadTimeRemaining\":\"{11}\"}}",
										   retResult,
										   CommonHelper.FormatBytes(progressInfo.BytesReceived),
										   CommonHelper.FormatBytes(progressInfo.BytesTotal),
										   progressInfo.StartUpload.ToString("hh:mm:ss"),
										   progressInfo.EndUpload.ToString("hh:mm:ss"),
										   progressInfo.LastModified.ToString("hh:mm:ss"),
										   progressInfo.CurrentFileName,
										   progressInfo.ErrorMessage,
										   progressInfo.Progress.ToString(),
										   CommonHelper.FormatBytes((long)progressInfo.TransferRate) + "/s",
										   progressInfo.EstimatedTime.ToString().Substring(3, 5),
										   progressInfo.TimeRemaining.ToString().Substring(0, 8).StartsWith("-") ? "00:00" : progressInfo.TimeRemaining.ToString().Substring(3, 5)
										   );
								}

								context.Response.ContentType = "text/plain";
								context.Response.Write(strRetVal);
							}
							break;

						case "fileslist":
							{
								context.Response.Cache.SetNoStore();

								string strSessionUid = context.Request.QueryString["sessionUid"];
								// The provider value picks the output format and defaults to json.
								// Any other value skips every file and writes an empty body
								// without setting a content type.
								string strProvider = context.Request.QueryString["provider"];
								if (strProvider == null)
									strProvider = "json";

								FileStreamInfo[] fileInfos = TempFileStorage.Provider.GetFileStreamInfos(new Guid(strSessionUid));
								string str = "";
								// Entries with a null or empty FileName are left out.
								// Path.GetFileName keeps only the last segment of each name, so
								// C:\docs\a.txt is listed as a.txt.
								foreach (FileStreamInfo streamInfo in fileInfos)
								{
									if (!String.IsNullOrEmpty(streamInfo.FileName))
									{
										// The XML form HTML-encodes the file name so characters
										// such as < and & do not break the markup.
										if (strProvider == "xml")
											str += String.Format("<file><uid>{0}</uid><filename>{1}</filename><filesize>{2}</filesize></file>", streamInfo.StreamUid.ToString(), HttpUtility.HtmlEncode(Path.GetFileName(streamInfo.FileName)), CommonHelper.FormatBytes(streamInfo.Size));
										else if (strProvider == "json")
											str += String.Format("{{\"uId\": \"{0}\", \"fileName\": \"{1}\", \"fileSize\": \"{2}\"}},", streamInfo.StreamUid.ToString(), Path.GetFileName(streamInfo.FileName), CommonHelper.FormatBytes(streamInfo.Size));

									}
								}

								if (strProvider == "xml")
								{
									str = String.Format("<files>{0}</files>", str);
									context.Response.ContentType = "text/xml";
								}
								else if (strProvider == "json")
								{
									// Each JSON item ends with a comma. The last comma is removed
									// here, so two files become {...},{...} inside the array and
									// no files give an empty array.
									if (str.EndsWith(","))
										str = str.Substring(0, str.Length - 1);

									str = String.Format("{{\"files\": {{\"file\":[{0}] }} }}", str);
									context.Response.ContentType = "text/plain";
								}

								context.Response.Write(str);
							}
							break;

						case "deletefile":
							{
								context.Response.Cache.SetNoStore();

								string strStreamUid = context.Request.QueryString["streamUid"];
								// The GUID from streamUid is released in storage, and the reply
								// echoes the same value back as text.
								TempFileStorage.Provider.ReleaseStream(new Guid(strStreamUid));

								context.Response.ContentType = "text/xml";
								context.Response.Write("FileStream '" + strStreamUid + "' deleted!");
							}
							break;

						case "download":
							{
								context.Response.Cache.SetNoStore();

								string strStreamUid = context.Request.QueryString["streamUid"];

								Guid StreamUid = new Guid(strStreamUid);
								// The stored file name, stripped of any directory part, becomes
								// the download name in the content-disposition header.
								FileStreamInfo fileInfo = TempFileStorage.Provider.GetFileStreamInfo(StreamUid);
								context.Response.AddHeader("content-disposition", String.Format("attachment; filename=\"{0}\"", Path.GetFileName(fileInfo.FileName)));
								// The header is added before InnerFileCopy writes and flushes the
								// body, because headers can no longer change once output has been
								// flushed.
								InnerFileCopy(StreamUid, context.Response.OutputStream);
							}
							break;

						// Unlike the other branches, this one does not call SetNoStore.
						case "thumbnail":
							{
								Guid StreamUid = new Guid(context.Request.QueryString["streamUid"]);
								// MaxTNDimension defaults to 0 and SSI to false when absent.
								// Values that are present must parse as an int and as true or
								// false, or int.Parse and bool.Parse throw.
								int MaxTNDimension = 0;
								bool SSI = false;

								if (context.Request.QueryString["MaxTNDimension"] != null)
									MaxTNDimension = int.Parse(context.Request.QueryString["MaxTNDimension"]);

								if (context.Request.QueryString["SSI"] != null)
									SSI = bool.Parse(context.Request.QueryString["SSI"].ToString());

								ImageThumbnail.InnerRender(context, StreamUid, SSI, MaxTNDimension);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Copies the stored stream for StreamUid to OutputStream in chunks of 1024 * 640 = 655,360
		/// bytes, so a large file is never held in memory whole.
		/// </summary>
		private void InnerFileCopy(Guid StreamUid, Stream OutputStream)
		{
			byte []arBuff = new byte[1024 * 640];

			using(Stream inputStream = TempFileStorage.Provider.GetStream(StreamUid))
			{
				int nRead;
				// Read may return fewer bytes than requested, so only nRead bytes are written. A
				// return of 0 marks the end of the stream.
				while ((nRead = inputStream.Read(arBuff, 0, arBuff.Length)) != 0)
				{
					OutputStream.Write(arBuff, 0, nRead);
				}
				// The using block disposes the input stream, while OutputStream belongs to the
				// caller and is only flushed.
				OutputStream.Flush();
			}
		}
	}
}
