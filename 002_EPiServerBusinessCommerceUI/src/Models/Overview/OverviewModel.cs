/*
 * Models for the overview gadget: Settings holds the gadget's identity and refresh interval, and
 * Summary gathers catalog, order, customer and promotion counts as strings when it is constructed.
 */
using EPiServer.Core;
using EPiServer.PlugIn;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Search;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Marketing.Managers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Search;
using System;
using System.Linq;

namespace EPiServer.Business.Commerce.UI.Models.Overview
{
    public class Settings
    {
        public Settings() { }

        public Settings(Guid gadgetId)
        {
            GadgetId = gadgetId;
        }

        public Guid GadgetId { get; set; }

        public Guid Id { get; set; }

        public int RefreshInterval { get; set; }
    }

    public class Summary
    {
        /// <summary>
        /// Every count is fetched in the constructor, so creating a Summary runs five queries; any
        /// count that comes back zero or below is stored as "0".
        /// </summary>
        public Summary()
        {
            var totalRecords = 0;

            // Get number of products.
            CatalogContext.Current.FindItemsDto(new CatalogSearchParameters(), new CatalogSearchOptions(), ref totalRecords);
            EntriesCount = totalRecords > 0 ? totalRecords.ToString() : "0";

            // Get number of categories.
            totalRecords = 0;
            // totalRecords is reset just before, so the entry total is not carried into this
            // by-ref call.
            CatalogContext.Current.FindNodesDto(new CatalogSearchParameters(), new CatalogSearchOptions(), ref totalRecords);
            NodesCount = totalRecords > 0 ? totalRecords.ToString() : "0";

            // Get number of purchase orders.
            var options = new OrderSearchOptions
            {
                Namespace = "Mediachase.Commerce.Orders",
                Classes = { "PurchaseOrder" }
            };
            // The options restrict the search to the PurchaseOrder class in that namespace, so
            // only that class is counted.
            OrderContext.Current.FindPurchaseOrders(new OrderSearchParameters(), options, out totalRecords);
            OrdersCount = totalRecords > 0 ? totalRecords.ToString() : "0";

            // Get number of customers.
            totalRecords = CustomerContext.Current.GetAllContacts().Count();
            // Customers are counted by enumerating all contacts rather than from a reported total.
            CustomerCount = totalRecords > 0 ? totalRecords.ToString() : "0";

            // Get number of promotions.
            totalRecords = PromotionManager.GetPromotionDto().Promotion.Count;
            PromotionCount = totalRecords > 0 ? totalRecords.ToString() : "0";
        }

        public string EntriesCount { get; set; }

        public string PromotionCount { get; set; }

        public string CustomerCount { get; set; }

        public string OrdersCount { get; set; }

        public string NodesCount { get; set; }
    }
}
