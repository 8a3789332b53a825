/*
 * Turns purchase orders into flat reporting records. The date-range overload pages through the
 * order search service and maps each order as it is enumerated. The single-order overload builds
 * an OrderStoreModel with order totals and one row per line item. A concrete PurchaseOrder
 * supplies its stored totals directly. Any other IPurchaseOrder has its totals computed through
 * order extension methods, and its shipping, tax and sales-tax values are reported as zero when
 * the cached calculated amounts are not marked up to date.
 */
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Commerce.Reporting.Order.StoreModels;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Reporting.Order.Internal
{
    [ServiceConfiguration(typeof(IReportingDataGenerator))]
    [ServiceConfiguration(typeof(IEventDrivenReportingDataUpdater))]
    public class DefaultReportingDataGenerator : IEventDrivenReportingDataUpdater,
        IReportingDataGenerator
    {
        private readonly IOrderSearchService _orderSearchService;
        private readonly ISiteDefinitionRepository _siteDefinitionRepository;

        public DefaultReportingDataGenerator(IOrderSearchService orderSearchService,
            ISiteDefinitionRepository siteDefinitionRepository)
        {
            _orderSearchService = orderSearchService;
            _siteDefinitionRepository = siteDefinitionRepository;
        }

        /// <summary>
        /// Nothing runs until the result is enumerated, because both GetOrdersByDate and Select are
        /// deferred, so each new enumeration issues the searches again.
        /// </summary>
        public IEnumerable<OrderStoreModel> GenerateOrderReportingData(DateTime fromDate, DateTime toDate)
        {
            var purchaseOrders = GetOrdersByDate(fromDate, toDate);
            return purchaseOrders.Select(GenerateOrderReportingData);
        }

        public OrderStoreModel GenerateOrderReportingData(IPurchaseOrder order)
        {
            // Fields common to every IPurchaseOrder are filled here; the customer name and money
            // totals depend on the concrete type checked below.
            var orderData = new OrderStoreModel()
            {
                OrderCreated = order.Created,
                OrderGroupId = order.OrderLink.OrderGroupId,
                OrderNumber = order.OrderNumber,
                MarketId = order.MarketId.Value,
                CustomerId = order.CustomerId,
                TotalQuantity = GetTotalQuantity(order),
                Status = order.OrderStatus.ToString(),
                Currency = order.Currency.ToString(),
                Site = GetSite(order)
            };

            // A PurchaseOrder already carries its customer name and totals, so they are copied as
            // they are. The discount total sums DiscountAmount over its order forms; forms with 5
            // and 2.50 give 7.50.
            if (order is PurchaseOrder purchaseOrder)
            {
                orderData.CustomerName = purchaseOrder.CustomerName;
                orderData.HandlingTotal = purchaseOrder.HandlingTotal;
                orderData.TotalDiscountAmount = purchaseOrder.OrderForms.Sum(f => f.DiscountAmount);
                orderData.ShippingTotal = purchaseOrder.ShippingTotal;
                orderData.TaxTotal = purchaseOrder.TaxTotal;
                orderData.SubTotal = purchaseOrder.SubTotal;
                orderData.Total = purchaseOrder.Total;
            }
            else
            {
                // Other implementations have no stored customer name, so the contact is looked up
                // by CustomerId, and a missing contact gives "Anonymous".
                var customer = CustomerContext.Current.GetContactById(order.CustomerId);
                orderData.CustomerName = customer == null ? "Anonymous" : customer.FullName;
                orderData.HandlingTotal = order.Forms.Sum(f => f.HandlingTotal);
                orderData.TotalDiscountAmount = order.GetOrderDiscountTotal().Amount;
                // Shipping and tax come from cached calculated amounts rather than a fresh
                // calculation, and are reported as 0 when those amounts are stale.
                orderData.ShippingTotal = GetCalculatedShippingTotal(order);
                orderData.TaxTotal = GetCalculatedTaxTotal(order);
                orderData.SubTotal = order.GetSubTotal().Amount;
                orderData.Total = order.GetTotal().Amount;
            }

            // ToList materialises the iterator, so the rows are built once here instead of on
            // every read of LineItems.
            orderData.LineItems = GenerateLineItemReportingData(order).ToList();

            return orderData;
        }

        private IEnumerable<LineItemStoreModel> GenerateLineItemReportingData(IPurchaseOrder order)
        {
            // Line items are flattened across every form and shipment, so an item split over two
            // shipments yields two rows. Each row copies the order's group id and creation time so
            // it can stand on its own.
            foreach (var lineItem in order.Forms.SelectMany((IOrderForm f) => f.Shipments).SelectMany(s => s.LineItems))
            {
                yield return new LineItemStoreModel()
                {
                    LineItemId = lineItem.LineItemId,
                    LineItemCode = lineItem.Code,
                    DisplayName = lineItem.DisplayName,
                    PlacedPrice = lineItem.PlacedPrice,
                    Quantity = lineItem.Quantity,
                    ExtendedPrice = lineItem.GetExtendedPrice(order.Currency).Amount,
                    EntryDiscountAmount = lineItem.GetEntryDiscountValue(),
                    OrderDiscountAmount = lineItem.GetOrderDiscountValue(),
                    SalesTax = GetSalesTax(lineItem),
                    OrderGroupId = order.OrderLink.OrderGroupId,
                    OrderCreated = order.Created
                };
            }
        }

        private decimal GetTotalQuantity(IOrderGroup orderGroup)
        {
            // Sums quantities over all shipments of all forms; shipments holding 2 and 3 units
            // give 5.
            return orderGroup.Forms.SelectMany(f => f.Shipments).SelectMany(s => s.LineItems).Sum(l => l.Quantity);
        }

        private static decimal GetCalculatedShippingTotal(IOrderGroup orderGroup)
        {
            var totalShipping = 0.0m;
            foreach (var shipment in orderGroup.Forms.SelectMany(f => f.Shipments))
            {
                var calculatedShipment = shipment as IShipmentCalculatedAmount;
                // All or nothing: if any shipment is not an IShipmentCalculatedAmount, or its cost
                // or tax is stale, the whole total is 0 rather than a partial sum.
                if (calculatedShipment != null && calculatedShipment.IsShippingTaxUpToDate && calculatedShipment.IsShippingCostUpToDate)
                {
                    // Each shipment adds cost plus tax minus its discount; cost 10, tax 2 and
                    // discount 3 add 9.
                    totalShipping += calculatedShipment.ShippingCost + calculatedShipment.ShippingTax -
                                     shipment.GetShipmentDiscount();
                }
                else
                {
                    return 0.0m;
                }
            }

            return totalShipping;
        }

        private static decimal GetCalculatedTaxTotal(IOrderGroup orderGroup)
        {
            var orderGroupCalculatedGroup = orderGroup as IOrderGroupCalculatedAmount;
            // Only an order group exposing an up-to-date cached TaxTotal contributes a value;
            // otherwise 0 is reported.
            if (orderGroupCalculatedGroup != null && orderGroupCalculatedGroup.IsTaxTotalUpToDate)
            {
                return orderGroupCalculatedGroup.TaxTotal;
            }

            return 0.0m;
        }

        private static decimal GetSalesTax(ILineItem lineItem)
        {
            var lineItemCalculatedAmount = lineItem as ILineItemCalculatedAmount;
            // Same rule per line item: a stale or unavailable sales tax becomes 0.
            if (lineItemCalculatedAmount != null && lineItemCalculatedAmount.IsSalesTaxUpToDate)
            {
                return lineItemCalculatedAmount.SalesTax;
            }

            return 0.0m;
        }

        private IEnumerable<IPurchaseOrder> GetOrdersByDate(DateTime fromDate, DateTime toDate)
        {
            var totalCount = 0;
            // Only orders in these five statuses are reported, and they are fetched in pages of
            // 1000.
            var orderFilter = new OrderSearchFilter()
            {
                CreatedFrom = fromDate,
                CreatedTo = toDate,
                Statuses = new List<OrderStatus>()
                {
                    OrderStatus.OnHold, OrderStatus.PartiallyShipped, OrderStatus.InProgress,
                    OrderStatus.Completed, OrderStatus.AwaitingExchange,
                },
                StartingIndex = 0,
                RecordsToRetrieve = 1000
            };


            // Starts at 1 so the loop body runs at least once; after each page it becomes the
            // TotalRecords reported by the search.
            var totalOrdersCount = 1;
            while (totalCount < totalOrdersCount)
            {
                // Each page starts at the count of orders already yielded, so the search advances
                // by what was actually returned.
                orderFilter.StartingIndex = totalCount;
                var searchResults = Commerce.Order.IOrderSearchServiceExtensions.FindPurchaseOrders(_orderSearchService, orderFilter);
                var pageCount = 0;
                foreach (var order in searchResults.Orders)
                {
                    yield return order;
                    totalCount++;
                    pageCount++;
                }

                // An empty page ends the search even when the reported total is higher, so the
                // same request is not repeated for ever.
                totalOrdersCount = pageCount == 0 ? totalCount : searchResults.TotalRecords;
            }
        }

        private string GetSite(IOrderGroup orderGroup)
        {
            // An empty or missing site id gives an empty name. A non-empty id must be a valid
            // Guid, or Guid.Parse throws.
            var siteId = orderGroup.GetSiteId();
            if (string.IsNullOrEmpty(siteId))
            {
                return string.Empty;
            }

            // All site definitions are scanned for each order, and an id with no matching site
            // also yields an empty name.
            var site = _siteDefinitionRepository.List()
                .FirstOrDefault(x => x.Id == Guid.Parse(siteId));
            return site == null ? string.Empty : site.Name;
        }
    }
}
