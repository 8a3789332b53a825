using System;
using System.Web;

using Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
	/// <summary>
	/// Blob profile for direct access to storage
	/// </summary>
    public class IISAccesProfile : BaseBlobProfile
    {
		private string _virtualPath;

        private BlobInfo _blobInfo;
        private BlobStorageProvider _provider;

		#region ..Ctor..
        /// <summary>
        /// Initializes a new instance of the <see cref="T:IISAccesProfile"/> class.
        /// </summary>
        /// <param name="profile">The profile.</param>
		public IISAccesProfile(BlobProfileDownloadElement profile) : base(profile)
		{
			// "~/" is the default; a configured path always gets a trailing slash so the relative
			// file path can be appended directly, "files" giving "files/".
			this._virtualPath = "~/";
			if (!String.IsNullOrEmpty(profile.VirtualPath))
			{
				this._virtualPath = (profile.VirtualPath.EndsWith("/")) ? profile.VirtualPath : profile.VirtualPath + "/";
			}
		}
		#endregion

		#region ..Overrides..
		/// <summary>
		/// Gets the profile ticket.
		/// </summary>
		/// <param name="blobInfo">The BLOB info.</param>
        public override string GetProfileTicket(BlobInfo blobInfo)
        {
			// The ticket is the virtual folder alone, the same for every blob.
			return this._virtualPath;
        }

        /// <summary>
        /// Processes the request.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="blobInfo">The BLOB info.</param>
        public override void ProcessRequest(HttpContext context, BlobInfo blobInfo)
        {
            this._blobInfo = blobInfo;
            this._provider = BlobStorage.Providers[blobInfo.Provider];
            ProcessRequest(context);
        }

        /// <summary>
        /// Processes the request.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void ProcessRequest(HttpContext context)
        {
            if (this._blobInfo == null)
                throw new BlobDownloadException(400, "Not found"); // not found

            if (this._provider == null)
                throw new BlobDownloadException(400, "Not found"); // not found

            // Only blobs held by PublicDiskStorageProvider have a public disk URL to redirect to;
            // every other provider answers as not found.
            if (!(this._provider is PublicDiskStorageProvider))
                throw new BlobDownloadException(400, "Not Found");

            string redirectUrl;
            if (context.Request.Url.IsDefaultPort)
            {
                redirectUrl = String.Format("{0}://{1}", context.Request.Url.Scheme, context.Request.Url.Host);
            }
            else
            {
                redirectUrl = String.Format("{0}://{1}", context.Request.Url.Scheme, context.Request.Url.Authority);
            }

            // The application path ends in exactly one slash ("/" at the site root), and the
            // virtual path follows it without its leading "~" or "/".
            redirectUrl += context.Request.ApplicationPath.TrimEnd('/') + "/";

            redirectUrl += _virtualPath.TrimStart('~', '/') + PublicDiskStorageProvider.GetRedirectUrl(this._blobInfo);

            context.Response.Redirect(redirectUrl);
        }

        /// <summary>
        /// Initializes the by ticket.
        /// </summary>
        /// <param name="ticket">The ticket.</param>
        protected override void InitializeByTicket(string ticket)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
