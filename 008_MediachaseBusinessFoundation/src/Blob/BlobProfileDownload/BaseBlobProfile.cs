using System;
using System.IO;
using System.Web;
using Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration;
using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
	/// <summary>
	/// A way of serving a blob to a browser, configured as a named download profile. Its download
	/// URLs start with MagicSeq, then the profile name, then the profile's own ticket.
	/// </summary>
	public abstract class BaseBlobProfile
	{
		/// <summary>
		/// The path segment that starts every blob download URL.
		/// </summary>
		protected const string MagicSeq = "/BlobDownload";

		private BlobProfileDownloadElement _profile;

		/// <summary>
		/// Raised with the blob stream before it is written, so a filter can replace it.
		/// </summary>
		public event DownloadFilterHandler FilterEvent;

		protected BaseBlobProfile(BlobProfileDownloadElement profile)
		{
			if (profile == null)
				throw new ArgumentNullException("profile");

			this._profile = profile;
		}

		/// <summary>
		/// Gets the configured name of the profile.
		/// </summary>
		public string ProfileName
		{
			get { return this._profile.Name; }
		}

		/// <summary>
		/// Gets the URL part after MagicSeq that addresses the blob through this profile.
		/// </summary>
		public abstract string GetProfileTicket(BlobInfo blobInfo);

		/// <summary>
		/// Serves the blob; by default the blob is found from the ticket in the request path.
		/// </summary>
		public virtual void ProcessRequest(HttpContext context, BlobInfo blobInfo)
		{
			InitializeByTicket(context.Request.Path);
			ProcessRequest(context);
		}

		protected abstract void ProcessRequest(HttpContext context);

		protected abstract void InitializeByTicket(string ticket);

		/// <summary>
		/// Writes the blob to the response as an inline file, after the download filters have run.
		/// </summary>
		protected void WriteBlobToResponse(HttpContext context, Stream stream, BlobInfo blobInfo)
		{
			if (this.FilterEvent != null)
			{
				DownloadFilterArgs args = new DownloadFilterArgs(stream, blobInfo);
				this.FilterEvent(this, args);
				stream = args.FilteredStream;
			}

			HttpResponse response = context.Response;
			response.ContentType = blobInfo.ContentType;
			response.AddHeader("Content-Disposition", String.Format("inline; filename=\"{0}\"", blobInfo.FileName));

			byte[] buffer = new byte[64 * 1024];
			int count;
			while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
				response.OutputStream.Write(buffer, 0, count);
		}

		/// <summary>
		/// Creates the download profile configured under the given name; null when there is none.
		/// </summary>
		public static BaseBlobProfile GetAccessProfileByCfgName(string name)
		{
			BusinessFoundationConfigurationSection section = BusinessFoundationConfigurationSection.Instance;
			if (section == null || section.BlobConfiguration == null)
				return null;

			BlobProfileDownloadElement element = section.BlobConfiguration.DownloadProfiles[name];
			if (element == null)
				return null;

			return (BaseBlobProfile)Activator.CreateInstance(Type.GetType(element.Type, true), element);
		}
	}
}
