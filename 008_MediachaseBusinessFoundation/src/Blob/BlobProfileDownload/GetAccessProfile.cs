/*
 * Serves blob downloads through tickets of the form MagicSeq/profile/provider/uid.
 * GetProfileTicket builds a ticket from a BlobInfo, and InitializeByTicket parses one back into
 * _provider and _blobInfo. The public ProcessRequest overload sets the same two fields directly.
 * Either path must run before the protected ProcessRequest, which reads those fields. It then
 * either redirects to a cached copy or streams the blob from its provider, caching it on the way.
 */
using System;
using System.Text;
using System.Web;
using System.IO;
using System.Text.RegularExpressions;

using Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
    public class GetAccessProfile : BaseBlobProfile
    {
        /// <summary>
        /// Null when the configuration names no cache profile; every request then streams from the
        /// provider.
        /// </summary>
        private BlobCacheProfile _cacheProfile;

        private BlobInfo _blobInfo;
        private BlobStorageProvider _provider;

        #region ..Ctor..
        /// <summary>
        /// Initializes a new instance of the <see cref="T:GetAccessProfile"/> class.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public GetAccessProfile(BlobProfileDownloadElement profile)
            : base(profile)
        {
            // A profile with an empty CacheProfile name skips the cache lookup entirely.
            if (!String.IsNullOrEmpty(profile.CacheProfile))
                this._cacheProfile = BlobCacheProfile.GetProfileByName(profile.CacheProfile);
        }
        #endregion

        #region ..Overrides..

        /// <summary>
        /// Gets the profile ticket.
        /// </summary>
        /// <param name="blobInfo">The BLOB info.</param>
        public override string GetProfileTicket(BlobInfo blobInfo)
        {
            StringBuilder sb = new StringBuilder();
            if (String.IsNullOrEmpty(blobInfo.Provider))
                throw new ArgumentException("Provider");
            if (blobInfo.Uid == Guid.Empty)
                throw new ArgumentException("Uid");

            // For profile name "files", provider "disk" and Uid g, the ticket is MagicSeq +
            // "/files/disk/g".
            sb.Append(MagicSeq);
            sb.Append(String.Format("/{0}", this.ProfileName));
            sb.Append(String.Format("/{0}/{1}", blobInfo.Provider, blobInfo.Uid));

            return sb.ToString();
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
            // The field stays null when the ticket did not match or named no known provider, so
            // the request is answered as not found.
            if (this._blobInfo == null)
                throw new BlobDownloadException(400, "Not found"); // not found

            // Zero-length blobs are rejected with 500 and are never streamed or cached.
            if (_blobInfo.ContentSize == 0)
            {
                throw new BlobDownloadException(500, "Internal Server Error");
            }

            string cacheUrl;
            // On a cache hit, Redirect with a single argument ends the response, so the streaming
            // below runs only on a miss.
            if (this._cacheProfile != null && this._cacheProfile.TryGetCache(this._blobInfo.Uid, out cacheUrl))
            {
                string redirectUrl = context.Request.Url.GetLeftPart(UriPartial.Authority);
                redirectUrl += cacheUrl;
                context.Response.Redirect(redirectUrl);
            }

            // The provider stream is handed to the cache and then to the response, and it is
            // disposed after both.
            using (Stream stream = this._provider.ReadStream(this._blobInfo))
            {
                if (this._cacheProfile != null)
                    this._cacheProfile.AddToCache(stream, this._blobInfo);

                WriteBlobToResponse(context, stream, this._blobInfo);
            }
        }

        /// <summary>
        /// Initializes the by ticket.
        /// </summary>
        /// <param name="ticket">The ticket.</param>
        protected override void InitializeByTicket(string ticket)
        {
            StringBuilder sb = new StringBuilder();
            // The pattern skips the profile-name segment and captures the next two segments. It is
            // unanchored, so it can match anywhere in the ticket.
            sb.Append(String.Format("{0}/[^/]+/", MagicSeq));
            sb.Append(@"(?<provider>[^/]+)/(?<uid>[^/]+)");

            Regex reg = new Regex(sb.ToString());
            Match m = reg.Match(ticket);

            if (m.Success)
            {
                // An unknown provider name yields null here, and _blobInfo is left unchanged.
                _provider = BlobStorage.Providers[m.Groups["provider"].Value];
                if (_provider != null)
                {
                    try
                    {
                        // A malformed uid throws FormatException, which is reported as 400 Bad
                        // Request.
                        Guid guid = new Guid(m.Groups["uid"].Value);
                        _blobInfo = _provider.GetInfo(guid);
                    }
                    catch (FormatException)
                    {
                        throw new BlobDownloadException(400, "Bad Request");
                    }
                }
            }
        }
        #endregion
    }
}
