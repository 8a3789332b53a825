/*
 * Intercepts multipart posts when each request begins and reads the whole body itself. This lets
 * it enforce the post size limit, report progress per chunk and pick a temp storage provider. The
 * body goes through a streaming multipart parser into a memory stream, and reflection on the
 * host's private fields then installs those bytes as the request body. Per-request state lives in
 * FileUploaderContext.Current. At the end of the request, and also after an error, the module
 * finalizes progress, disposes open streams and releases internally created sessions.
 */
using System;
using System.Web;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Mediachase.FileUploader.Web;
using System.Resources;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Summary description for FUHttpModule.
	/// </summary>
	public class McHttpModule : IHttpModule
	{
		#region fields
		/// <summary>
		/// When set, oversized posts are redirected to this URL instead of raising
		/// PostSizeLimitException. The field is static, so it applies to every module instance in
		/// the application.
		/// </summary>
		static string _httpPostRedirect = null;
		public static string httpPostRedirect
		{
			get
			{
				return _httpPostRedirect;
			}
			set
			{
				_httpPostRedirect = value;
			}
		}
		#endregion

		/// <summary>
		/// Gets the name of the module.
		/// </summary>
		/// <value>The name of the module.</value>
		public string ModuleName
		{
			get
			{
				return "Mediachase.FileUploader.McHttpModule";
			}
		}

		#region Methods
		/// <summary>
		/// Inits the specified application.
		/// </summary>
		/// <param name="application">The application.</param>
		public void Init(HttpApplication application)
		{
			application.BeginRequest += new EventHandler(this.Application_BeginRequest);
			application.EndRequest += new EventHandler(this.Application_EndRequest);
			// Error is also handled, so the cleanup that EndRequest performs runs after unhandled
			// errors too.
			application.Error += new EventHandler(Application_Error);
		}

		/// <summary>
		/// Applications the begin request.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void Application_BeginRequest(object source, EventArgs e)
		{
			HttpApplication application = (HttpApplication)source;

			// HttpContext does not expose its worker request publicly, so it is read from the
			// non-public WorkerRequest property. Its raw body methods are needed below.
			HttpWorkerRequest wr = (HttpWorkerRequest)application.Context.GetType().GetProperty("WorkerRequest", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(application.Context, null);

			application.Context.Items["__wasFormIDRender"] = false;

			// Leaves the request untouched unless all three hold: it is multipart, its path passes
			// the configured filters, and the query string lacks dndUpload=true.
			if (application.Context.Request.ContentType.IndexOf("multipart/form-data") <= -1
				|| !FileUploaderContext.CheckUrlIsAllowed(application.Context.Request.Path)
				|| (application.Context.Request.QueryString.Get("dndUpload") == "true"))
				return;

			if (wr.HasEntityBody())
			{
				// The content length is taken from the raw header. Convert.ToInt32 returns 0 for a
				// null string.
				int contentLength = Convert.ToInt32(wr.GetKnownRequestHeader(HttpWorkerRequest.HeaderContentLength));
				int preread_bytes = 0;

				// The limit is in kilobytes, and integer division drops the remainder. With
				// HttpPostMaxSize 1024, a body of 1,049,599 bytes gives 1024 and passes, while
				// 1,049,600 bytes gives 1025 and is rejected.
				if ((contentLength / 1024) > FileUploaderContext.HttpPostMaxSize)
				{
					if (httpPostRedirect != null)
					{
						// Redirect with endResponse false does not throw. CompleteRequest then
						// skips ahead to EndRequest, so cleanup still runs.
						application.Context.Response.BufferOutput = true;
						application.Context.Response.Redirect(httpPostRedirect, false);
						application.CompleteRequest();
						return;
					}
					else
					{
						throw new PostSizeLimitException();
					}
				}


				// A session uid in the query string marks a Global session. Otherwise a new uid is
				// generated and the session is Internal, so CleanupOpenFileStreams releases it at
				// the end of the request. A malformed uid makes the Guid constructor throw.
				if (application.Context.Request.QueryString[FileUploaderContext.SessionUidKey] != null)
				{
					FileUploaderContext.Current.SessionUid = new Guid(application.Context.Request.QueryString[FileUploaderContext.SessionUidKey]);
					FileUploaderContext.Current.SessionType = FileUploaderSessionType.Global;
				}
				else
				{
					FileUploaderContext.Current.SessionUid = Guid.NewGuid();
					FileUploaderContext.Current.SessionType = FileUploaderSessionType.Internal;
				}

				// Get custom store provider
				if (TempFileStorage.Enabled)
				{
					// The query string can name a specific provider; otherwise the default
					// provider is used. The provider is null when temp storage is disabled.
					if (application.Context.Request.QueryString[FileUploaderContext.TempFileStorageProviderKey] != null)
					{
						FileUploaderContext.Current.TempFileStorageProvider = TempFileStorage.Providers[application.Context.Request.QueryString[FileUploaderContext.TempFileStorageProviderKey]];
					}
					else
					{
						FileUploaderContext.Current.TempFileStorageProvider = TempFileStorage.Provider;
					}
				}
				else
				{
					FileUploaderContext.Current.TempFileStorageProvider = null;
				}

				// Receives the parser's output. Its buffer later becomes the request body that the
				// host sees.
				MemoryStream finalStream = new MemoryStream();

				McHttpMultipartContentDynamicParser parser = new McHttpMultipartContentDynamicParser(
					finalStream,
					FileUploader.Web.McHttpRequestHelper.GetMultipartBoundary(application.Context.Request),
					application.Context.Request.ContentEncoding);

				try
				{
					parser.BytesTotal = contentLength;

					// The host may already have read part of the body. That part is parsed first,
					// and an empty array is used when there is none.
					byte[] prereadBuffer = wr.GetPreloadedEntityBody();
					if (prereadBuffer == null)
						prereadBuffer = new byte[0];

					preread_bytes += prereadBuffer.Length;

					bool entireEntityBodyIsPreloaded = wr.IsEntireEntityBodyIsPreloaded();

					parser.ProcessParser(prereadBuffer, prereadBuffer.Length, entireEntityBodyIsPreloaded);

					if (parser.HasProgressUid && UploadProgress.Enabled)
					{
						// update upload progress
						UploadProgress.Provider.UpdateBytesReceived(parser.ProgressUid, preread_bytes);
					}

					if (!entireEntityBodyIsPreloaded)
					{
						byte[] buffer = new byte[FileUploaderContext.HttpPostBufferSize];
						int readBytes = FileUploaderContext.HttpPostBufferSize;

						// Reads the rest of the body in HttpPostBufferSize chunks until the count
						// reaches Content-Length, parsing and reporting progress after each chunk.
						// Example: with 65,536 bytes preloaded and the default 655,360-byte
						// buffer, a 1,000,000-byte body leaves 934,464 bytes, which takes at least
						// two more reads.
						while (contentLength > preread_bytes)
						{
							readBytes = wr.ReadEntityBody(buffer, buffer.Length);

							// Getting zero or fewer bytes before Content-Length is reached means
							// the client stopped sending. The parser is aborted and the request
							// fails.
							if (readBytes <= 0)
							{
								// if no any bytes was read
								// that stop
								parser.Abort();
								throw new Exception("Request was aborted");
							}

							parser.ProcessParser(buffer, readBytes, true);

							preread_bytes += readBytes;

							if (parser.HasProgressUid && UploadProgress.Enabled)
							{
								// update upload progress
								UploadProgress.Provider.UpdateBytesReceived(parser.ProgressUid, preread_bytes);
							}
						}
					}

					// Perform Hack worker wequest, for Apache
					BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
					Type requestType = wr.GetType();
					// Each branch targets one host's worker request type by its full name. It
					// writes private fields so that the body length, the preloaded content and the
					// Content-Length header all describe finalStream. GetBuffer returns the whole
					// underlying array, which can be longer than Length, so the lengths written
					// alongside it limit how much is read.
					if (requestType.FullName == "Apache.Web.WorkerRequest")
					{
						requestType.GetField("seen_eos", flags).SetValue(wr, 1);
						requestType.GetField("bytes_read", flags).SetValue(wr, finalStream.Length);
						requestType.GetField("preread_body", flags).SetValue(wr, finalStream.GetBuffer());
						((string[])requestType.GetField("known_req_header_value", flags).GetValue(wr))[HttpWorkerRequest.HeaderContentLength] = finalStream.Length.ToString();
					}
					// Perform Hack worker wequest, for Cassini
					else if (requestType.FullName == "Microsoft.VisualStudio.WebHost.Request")
					{
						requestType.GetField("_contentLength", flags).SetValue(wr, (int)finalStream.Length);
						requestType.GetField("_preloadedContentLength", flags).SetValue(wr, (int)finalStream.Length);
						requestType.GetField("_preloadedContent", flags).SetValue(wr, finalStream.GetBuffer());
						((string[])requestType.GetField("_knownRequestHeaders", flags).GetValue(wr))[HttpWorkerRequest.HeaderContentLength] = finalStream.Length.ToString();
					}
					// Perform Hack worker wequest, for IIS7(IS32)
					else if (requestType.FullName == "System.Web.Hosting.IIS7WorkerRequest")
					{
						// For this host the worker request itself is replaced by a wrapper around
						// the new buffer.
						ReplaceWorkerStream(application, wr, finalStream.GetBuffer());
					}
					// Perform Hack worker wequest, for other hosts
					else
					{
						// Fixing to get the request data.
						while (requestType.GetField("_contentAvailLength", flags) == null && requestType != typeof(Object))
							requestType = requestType.BaseType;

						requestType.GetField("_contentAvailLength", flags).SetValue(wr, (int)finalStream.Length);
						requestType.GetField("_contentTotalLength", flags).SetValue(wr, (int)finalStream.Length);

						while (requestType.GetField("_preloadedContent", flags) == null && requestType != typeof(Object))
							requestType = requestType.BaseType;

						requestType.GetField("_preloadedContent", flags).SetValue(wr, finalStream.GetBuffer());
						requestType.GetField("_preloadedContentRead", flags).SetValue(wr, true);
						((string[])requestType.GetField("_knownRequestHeaders", flags).GetValue(wr))[HttpWorkerRequest.HeaderContentLength] = finalStream.Length.ToString();
					}

					try
					{
						// Perform Hack Reset Request object
						Type httpRequestType = application.Context.Request.GetType();
						// If the request has already parsed its files, its cached body, form,
						// query string, headers and server variables are cleared, so they are
						// rebuilt from the replaced body. Failures here are only traced, and
						// upload processing continues.
						if (httpRequestType.GetField("_files", flags).GetValue(application.Context.Request) != null)
						{
							httpRequestType.GetField("_contentLength", flags).SetValue(application.Context.Request, -1);
							httpRequestType.GetField("_rawContent", flags).SetValue(application.Context.Request, null);
							httpRequestType.GetField("_multipartContentElements", flags).SetValue(application.Context.Request, null);
							httpRequestType.GetField("_files", flags).SetValue(application.Context.Request, null);
							httpRequestType.GetField("_queryString", flags).SetValue(application.Context.Request, null);
							httpRequestType.GetField("_form", flags).SetValue(application.Context.Request, null);
							httpRequestType.GetField("_headers", flags).SetValue(application.Context.Request, null);
							httpRequestType.GetField("_serverVariables", flags).SetValue(application.Context.Request, null);
						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex);
					}

					if (parser.HasProgressUid && UploadProgress.Enabled)
					{
						// update upload progress
						UploadProgress.Provider.UpdateBytesReceived(parser.ProgressUid, preread_bytes);
					}

					// The worker request keeps its own reference to the array from GetBuffer, so
					// closing the stream does not take the body away.
					finalStream.Close();
				}
				catch (Exception ex)
				{
					// Every failure is traced and then rethrown, so the application's Error event
					// and Application_Error run.
					System.Diagnostics.Trace.WriteLine(ex.ToString());

					throw;
				}
			}
		}

		/// <summary>
		/// Replaces the worker stream.
		/// </summary>
		/// <param name="requestBuffer">The request buffer.</param>
		void ReplaceWorkerStream(HttpApplication application, HttpWorkerRequest request, byte[] requestBuffer)
		{
			// The wrapper is stored in HttpRequest's private _wr field, so from then on the
			// request reads its data through the wrapper.
			HttpWorkerRequest wr = new McHttpWorkerRequest(request, requestBuffer);

			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;

			// finally repalce request
			application.Context.Request.GetType().GetField("_wr", flags).SetValue(application.Context.Request, wr);
		}


		/// <summary>
		/// Applications the error.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void Application_Error(object source, EventArgs e)
		{
			// Records the last error on the progress entry when a progress uid was set, then runs
			// the same cleanup as EndRequest.
			if (HttpContext.Current != null)
			{
				System.Diagnostics.Trace.WriteLine(HttpContext.Current.Server.GetLastError());
				if (UploadProgress.Enabled)
				{
					if (FileUploaderContext.Current.ProgressUid != Guid.Empty)
					{
						// update upload progress
						UploadProgress.Provider.SetUploadError(FileUploaderContext.Current.ProgressUid, HttpContext.Current.Server.GetLastError().ToString());
					}
				}

				Application_EndRequest(source, e);
			}
		}

		/// <summary>
		/// Applications the end request.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void Application_EndRequest(object source, EventArgs e)
		{
			HttpApplication application = (HttpApplication)source;
			HttpContext context = application.Context;

			// Finalize upload progress
			FinalizeUploadProgress();
			CleanupOpenFileStreams();
		}

		/// <summary>
		/// Finalizes the upload progress.
		/// </summary>
		private static void FinalizeUploadProgress()
		{
			if (UploadProgress.Enabled)
			{
				// Finalize UploadProgress
				if (FileUploaderContext.Current.ProgressUid != Guid.Empty)
				{
					// Chage result
					UploadProgressInfo info = UploadProgress.Provider.GetInfo(FileUploaderContext.Current.ProgressUid);
					// Only entries whose result is still None are closed, so a result that was
					// already set is kept. Success requires BytesReceived to equal BytesTotal
					// exactly: 5,000 of 5,000 gives Succeeded, while 4,999 gives Faulted.
					if (info != null && info.Result == UploadResult.None)
					{
						info.EndUpload = info.LastModified = DateTime.Now;
						info.Result = info.BytesTotal == info.BytesReceived ? UploadResult.Succeeded : UploadResult.Faulted;
						UploadProgress.Provider.Update(info);
					}
				}
			}
		}

		/// <summary>
		/// Cleanups the open file streams.
		/// </summary>
		private static void CleanupOpenFileStreams()
		{
			try
			{
				if (FileUploaderContext.Current != null)
				{
					// Disposes every stream opened during the request and empties the list. It
					// then releases the temp storage session only when this module created it. All
					// exceptions are swallowed, so cleanup failures do not propagate out of
					// EndRequest.
					foreach (OpenStreamInfo streamInfo in FileUploaderContext.Current.OpenStreams)
					{
						streamInfo.Dispose();
					}
					FileUploaderContext.Current.OpenStreams.Clear();

					// Release session if it is internal
					if (TempFileStorage.Enabled && FileUploaderContext.Current.SessionType == FileUploaderSessionType.Internal)
						FileUploaderContext.Current.TempFileStorageProvider.ReleaseSession(FileUploaderContext.Current.SessionUid);
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion

		/// <summary>
		/// Disposes of the resources (other than memory) used by the module that implements <see cref="T:System.Web.IHttpModule"></see>.
		/// </summary>
		public void Dispose()
		{
			// Nothing to do here
		}
	}
}
