using System.Web;

using Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
	/// <summary>
	/// Blob profile for direct access to storage
	/// </summary>
    public class GetOpenAccessProfile : GetAccessProfile
    {
		#region ..Ctor..
        /// <summary>
        /// Initializes a new instance of the <see cref="T:GetOpenAccessProfile"/> class.
        /// </summary>
        /// <param name="profile">The profile.</param>
		public GetOpenAccessProfile(BlobProfileDownloadElement profile) : base(profile)
		{ }
		#endregion

		#region ..Overrides..
        /// <summary>
        /// Processes the request.
        /// </summary>
        /// <param name="context">The context.</param>
		protected override void ProcessRequest(HttpContext context)
		{
			// The header is added before base processing, so it applies to both the streamed
			// response and the cache redirect.
			context.Response.AddHeader("content-disposition", "attachment");
            base.ProcessRequest(context);
		}
		#endregion
    }
}
