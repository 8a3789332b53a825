/*
 * Options object for the ODP export job: flags choosing what to export, batch sizes per entity
 * kind, and market keys held both as a flat list and grouped by catalog name. By default
 * everything is exported in batches of 50, with no market keys.
 */
using System.Collections.Generic;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.ODP
{
    [Options]
    public class ODPExportJobSettings
    {
        public bool ExportCatalog { get; set; } = true;
        public bool ExportCustomers { get; set; } = true;
        public bool ExportOrders { get; set; } = true;
        public bool IncludeProducts { get; set; } = true;

        public IList<MarketKey> MarketKeys { get; set; } = new List<MarketKey>();
        public Dictionary<string, List<MarketKey>> MarketKeysByCatalog { get; set; } = new Dictionary<string, List<MarketKey>>();


        public int ProductBatchSize { get; set; } = 50;
        public int OrderBatchSize { get; set; } = 50;
        public int CustomerBatchSize { get; set; } = 50;
    }
}
