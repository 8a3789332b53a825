/*
 * Serves blobs over WebDAV. GetProfileTicket builds a URL of the form MagicSeq/profile/segment,
 * where the last segment comes from WebDavTicket.CreateUrl. InitializeByTicket captures that
 * segment into _ticket. ProcessRequest then maps the HTTP method to a command object and runs it
 * against a Resource made from _ticket. Any WebDavServerException raised along the way is rethrown
 * as a BlobDownloadException with the same code and message.
 */
using System;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;

using Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration;
using Mediachase.BusinessFoundation.Blob.WebDavServer;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
    /// <summary>
    /// Blob webDav protocol profile
    /// </summary>
    public class WebDavAccessProfile : BaseBlobProfile
    {
        /// <summary>
        /// Holds the segment after the profile name. It stays null when the ticket does not match,
        /// and it is passed to Resource as is.
        /// </summary>
        private string _ticket;

        #region ..Ctor..
        /// <summary>
        /// Initializes a new instance of the <see cref="T:WebDavAccessProfile"/> class.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public WebDavAccessProfile(BlobProfileDownloadElement profile)
            : base(profile)
        {

        }
        #endregion

        #region ..Overrides..

        /// <summary>
        /// Gets the profile ticket.
        /// </summary>
        /// <param name="blobInfo">The BLOB info.</param>
        public override string GetProfileTicket(BlobInfo blobInfo)
        {
            // The provider and Uid must both be set, because they feed the WebDavTicket and are
            // needed to find the blob again.
            if (String.IsNullOrEmpty(blobInfo.Provider))
                throw new ArgumentException("Provider");
            if (blobInfo.Uid == Guid.Empty)
                throw new ArgumentException("Uid");


            StringBuilder sb = new StringBuilder();
            sb.Append(MagicSeq);
            sb.Append(String.Format("/{0}", this.ProfileName));
            // CreateUrl's output becomes the last path segment. It needs no slash, because parsing
            // keeps only the text up to the next slash.
            WebDavTicket ticket = new WebDavTicket(string.Empty, blobInfo.Provider, blobInfo.Uid);
            sb.Append(String.Format("/{0}", ticket.CreateUrl()));

            return sb.ToString();
        }

        /// <summary>
        /// Processes the request.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void ProcessRequest(HttpContext context)
        {
            Command command = null;

            try
            {
                switch (context.Request.HttpMethod)
                {
                    case "OPTIONS":
                        command = new OptionCommand(context.Request, context.Response);
                        // OPTIONS runs with a null resource and returns at once, so it works even
                        // when no ticket was parsed.
                        command.Run(null);
                        return;

                    case "PROPFIND":
                        command = new PropFindCommand(context.Request, context.Response);
                        break;

                    case "GET":
                        command = new GetCommand(context.Request, context.Response);
                        break;

                    case "HEAD":
                        command = new HeadCommand(context.Request, context.Response);
                        break;

                    case "PUT":
                        command = new PutCommand(context.Request, context.Response);
                        break;

                    case "LOCK":
                        command = new LockCommand(context.Request, context.Response);
                        break;

                    case "UNLOCK":
                        command = new UnLockCommand(context.Request, context.Response);
                        break;

                    default:
                        // Unsupported methods raise 405. The catch below converts this, like every
                        // other WebDavServerException, into a BlobDownloadException.
                        throw new WebDavServerException(405, "Method Not Allowed");
                }

                // Every command except OPTIONS runs against a Resource built from _ticket.
                command.Run(new Resource(_ticket));
            }
            catch (WebDavServerException ex)
            {
                // The WebDAV status code and message are kept, so callers see the same 405 or
                // other code.
                throw new BlobDownloadException(ex.Code, ex.Message);
            }
        }

        /// <summary>
        /// Initializes the by ticket.
        /// </summary>
        /// <param name="ticket">The ticket.</param>
        protected override void InitializeByTicket(string ticket)
        {
            StringBuilder sb = new StringBuilder();
            // The profile segment is skipped. The ticket group then takes everything up to the
            // next slash, or to the end of the string.
            sb.Append(String.Format("{0}/[^/]+/", MagicSeq));
            sb.Append(@"(?<ticket>[^/]+)");


            Regex reg = new Regex(sb.ToString());
            Match m = reg.Match(ticket);

            if (m.Success)
            {
                _ticket = m.Groups["ticket"].Value;
            }
        }
        #endregion
    }
}
