using System;
using EPiServer.Common;

namespace EPiServer.Business.Commerce.Services
{
    /// <summary>
    /// A community comment in the form the storefront's services hand to the browser.
    /// </summary>
    public class Comment
    {
        public int Id { get; set; }

        public int AuthorId { get; set; }

        public string AuthorName { get; set; }

        public string Header { get; set; }

        /// <summary>
        /// The body as the author wrote it.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// The body encoded for HTML, its line breaks kept.
        /// </summary>
        public string HtmlBody { get; set; }

        public bool IsReported { get; set; }

        public string PageName { get; set; }

        public DateTime Postdate { get; set; }

        public string PostdateString { get; set; }

        public string PresentationImage { get; set; }

        public EntityStatus Status { get; set; }
    }
}
