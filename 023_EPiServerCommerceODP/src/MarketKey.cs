using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Commerce.ODP
{
    /// <summary>
    /// Connection settings for one export target. One key may serve several markets, listed in
    /// MarketIds.
    /// </summary>
    public class MarketKey
    {
        public List<string> MarketIds { get; set; }

        /// <summary>
        /// The one market of a key read from appSettings, which name a single market per key.
        /// </summary>
        public string MarketId
        {
            get => MarketIds?.FirstOrDefault();
            set => MarketIds = new List<string> { value };
        }

        public string AccessKey { get; set; }

        public string EndpointUrl { get; set; }

        /// <summary>
        /// Optional; when set it must match the Id of a defined site.
        /// </summary>
        public string SiteId { get; set; }

        public string TrackingId { get; set; }

        public S3Options S3Options { get; set; }
    }
}
