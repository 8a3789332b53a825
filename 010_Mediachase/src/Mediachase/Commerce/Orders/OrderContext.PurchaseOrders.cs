using System;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The purchase order lookups of <see cref="OrderContext"/>; kept apart so the context builds before the purchase order does.
    /// </summary>
    public partial class OrderContext
    {
        /// <summary>
        /// Loads the customer's purchase order with the id, or null when the customer has none with it.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="orderGroupId">The order group id.</param>
        public PurchaseOrder GetPurchaseOrder(Guid customerId, int orderGroupId)
        {
            var purchaseOrder = Get<PurchaseOrder>(orderGroupId);
            return purchaseOrder != null && purchaseOrder.CustomerId == customerId ? purchaseOrder : null;
        }

        /// <summary>
        /// Loads the purchase order with the id, or null.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        public PurchaseOrder GetPurchaseOrderById(int orderGroupId)
        {
            return Get<PurchaseOrder>(orderGroupId);
        }

        /// <summary>
        /// Loads the customer's purchase orders.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        public PurchaseOrder[] GetPurchaseOrders(Guid customerId)
        {
            return LoadByCustomerId<PurchaseOrder>(customerId);
        }

        /// <summary>
        /// Finds the purchase orders that match the parameters, in the page the options give.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="options">The options.</param>
        public PurchaseOrder[] FindPurchaseOrders(OrderSearchParameters parameters, OrderSearchOptions options)
        {
            return Search<PurchaseOrder>(parameters, options);
        }

        /// <summary>
        /// Finds the purchase orders that match the parameters, in the page the options give, and counts all that match.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="options">The options.</param>
        /// <param name="totalRecords">The number of all matching purchase orders.</param>
        public PurchaseOrder[] FindPurchaseOrders(OrderSearchParameters parameters, OrderSearchOptions options, out int totalRecords)
        {
            return Search<PurchaseOrder>(parameters, options, out totalRecords);
        }

        /// <summary>
        /// Finds the purchase orders that are neither completed nor cancelled.
        /// </summary>
        public PurchaseOrder[] FindActiveOrders()
        {
            var parameters = new OrderSearchParameters
            {
                SqlWhereClause = "Status is null or Status not in (@Completed, @Cancelled)"
            };
            var values = new DataParameters();
            values.Add(new DataParameter("Completed", OrderStatus.Completed.ToString(), DataParameterType.NVarChar));
            values.Add(new DataParameter("Cancelled", OrderStatus.Cancelled.ToString(), DataParameterType.NVarChar));
            return Search<PurchaseOrder>(parameters, new OrderSearchOptions(), values, out _);
        }

        /// <summary>
        /// Saves the changes of a purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        public void SavePurchaseOrderChanges(PurchaseOrder purchaseOrder)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException(nameof(purchaseOrder));
            }
            purchaseOrder.AcceptChanges();
        }
    }
}
