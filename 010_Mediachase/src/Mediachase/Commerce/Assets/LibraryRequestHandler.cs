using System;
using System.Web;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Blob;
using Mediachase.BusinessFoundation.Configuration;
using Mediachase.BusinessFoundation.Blob.BlobProfileDownload;
using Mediachase.Commerce.Assets.Configuration;

namespace Mediachase.Commerce.Assets
{
	/// <summary>
	/// Provides functions for handling requests from virtual HTTP handler "Asset.axd". Should not be mapped in web.config.
	/// </summary>
	public class LibraryRequestHandler : IHttpHandler
	{
		#region Consts
		const string ConstFilterParameter = "filter";
		#endregion
		#region IHttpHandler Members

		/// <summary>
		/// Gets a value indicating whether this instance is reusable.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is reusable; otherwise, <c>false</c>.
		/// </value>
		public bool IsReusable
		{
			get { return true; }
		}

		/// <summary>
		/// Processes the request.
		/// </summary>
		/// <param name="context">Context.</param>
		public void ProcessRequest(HttpContext context)
		{
			// The path is decoded first so names with escaped characters, such as spaces, match
			// stored names.
			string url = HttpUtility.UrlDecode(context.Request.Url.AbsolutePath);

			// Remove application path
			string appPath = context.Request.ApplicationPath;
			appPath = appPath.TrimEnd(new char[] { '/' });
			if (!String.IsNullOrEmpty(appPath))
				url = url.Substring(appPath.Length + 1);

			// Find file
			int index = url.LastIndexOf('/');
			if (index != -1)
			{
				string fileName = url.Substring(index + 1);
				// The extension is dropped and matching goes by name only; a last segment without
				// a dot throws here.
				fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
				url = url.Substring(0, index);
				FolderElementEntity[] elements = FolderElementEntity.GetElementsByPath(url);

				if (elements != null)
				{
					foreach (FolderElementEntity el in elements)
					{
						// Every element with a matching name is served, not only the first.
						if (fileName.Equals(el.Name, StringComparison.InvariantCultureIgnoreCase))
						{
							try
							{
								// The "open" profile is the default, replaced when the storage
								// provider maps the file to a named profile.
								BaseBlobProfile profile = BaseBlobProfile.GetAccessProfileByCfgName("open");

								BlobStorageProvider provider = BlobStorage.Providers[el.BlobStorageProvider];

								BlobInfo blob = el.GetBlobInfo();

								string name = string.Empty;
								string type = string.Empty;
								if (FolderElementEntity.TryRecognizeStorageProvider(el, blob.FileName, blob.ContentType, blob.ContentSize, out type, out name)
									&& !string.IsNullOrEmpty(name))
								{
									profile = BaseBlobProfile.GetAccessProfileByCfgName(name);
								}

								// An optional "filter" query value picks a configured download
								// filter, initialised from all request parameters.
								string downloadFilter = context.Request[ConstFilterParameter];
								if (!string.IsNullOrEmpty(downloadFilter))
								{
									DownloadFilterBase dfb = DownloadFilterBase.GetFilterByCfgName(downloadFilter);
									if (dfb != null)
									{
										dfb.Initialize(context.Request.Params);
										profile.FilterEvent += new DownloadFilterHandler(dfb.ProcessFilter);
									}
								}

								profile.ProcessRequest(context, blob);
							}
							catch (BlobDownloadException ex)
							{
								// For 204 the body is cleared and a zero length is sent so no
								// content follows the status.
								if (ex.Code == 204)
								{
									context.Response.ClearContent();
									context.Response.AddHeader("Content-Length", "0");
								}
								context.Response.StatusCode = ex.Code;
								context.Response.StatusDescription = ex.Message;
							}
						}

					}

				}
			}
		}

		#endregion
	}
}
