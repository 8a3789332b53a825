using EPiServer.ServiceLocation;
using System.Collections.Generic;

namespace EPiServer.Commerce.ODP
{
    /// <summary>
    /// Bound from the "Commerce" configuration section.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class ODPJobOptions
    {
        /// <summary>
        /// Disables the delta export, so every run exports all data. Default is false
        /// </summary>
        public bool DisableDeltaExport { get; set; } = false;

        /// <summary>
        /// Export the whole catalog. Default is true
        /// </summary>
        public bool ExportCatalog { get; set; } = true;

        /// <summary>
        /// Export customer. Default is true
        /// </summary>
        public bool ExportCustomers { get; set; } = true;

        /// <summary>
        /// Export orders. Default is true
        /// </summary>
        public bool ExportOrders { get; set; } = true;

        /// <summary>
        /// Include products. Default is true
        /// </summary>
        public bool IncludeProducts { get; set; } = true;

        /// <summary>
        /// Market keys
        /// </summary>
        public IList<MarketKey> MarketKeys { get; set; } = new List<MarketKey>();

        /// <summary>
        /// Number of products to send to ODP in each batch request
        /// </summary>
        public int ProductBatchSize { get; set; } = 50;

        /// <summary>
        /// Number of orders to send to ODP in each batch request
        /// </summary>
        public int OrderBatchSize { get; set; } = 50;

        /// <summary>
        /// Number of customer to send to ODP in each batch request
        /// </summary>
        public int CustomerBatchSize { get; set; } = 50;
    }
}
