using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Default implementation of <see cref="IReturnOrderService"/>. Discounts are not evaluated again by the
    /// promotion engine: a discount counts as invalidated when every item it was given for is returned in full.
    /// </summary>
    [ServiceConfiguration(typeof(IReturnOrderService), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultReturnOrderService : IReturnOrderService
    {
        private readonly IOrderRepository _orderRepository;
        private readonly IPurchaseOrderProcessor _purchaseOrderProcessor;

        public DefaultReturnOrderService(IOrderRepository orderRepository, IPurchaseOrderProcessor purchaseOrderProcessor)
        {
            _orderRepository = orderRepository;
            _purchaseOrderProcessor = purchaseOrderProcessor;
        }

        /// <inheritdoc />
        public virtual IPurchaseOrder CreateExchangeOrder(IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException(nameof(purchaseOrder));
            }
            if (shipment == null)
            {
                throw new ArgumentNullException(nameof(shipment));
            }

            // The same rule as ReturnFormStatusManager.IsAllowCreateExchangeOrder: a return still open and
            // without an exchange order.
            var returnForm = purchaseOrder.ReturnForms
                .Where(f => (f.Status == ReturnFormStatus.AwaitingStockReturn || f.Status == ReturnFormStatus.AwaitingCompletion) && !f.ExchangeOrderGroupId.HasValue)
                .OrderBy(f => f.OrderFormId)
                .FirstOrDefault();
            if (returnForm == null)
            {
                throw new InvalidOperationException("No return of the order allows an exchange order.");
            }
            if (!(returnForm is OrderForm storedForm))
            {
                throw new NotSupportedException("Exchange orders are created only for stored purchase orders.");
            }

            // The exchange order gets a shipment of its own, so the given shipment stays on its order.
            var exchangeShipment = new Shipment
            {
                ShippingMethodId = shipment.ShippingMethodId,
                ShippingMethodName = shipment.ShippingMethodName
            };
            ((IShipment)exchangeShipment).ShippingAddress = shipment.ShippingAddress;

            return ReturnExchangeManager.CreateExchangeOrderForReturnForm(storedForm, exchangeShipment);
        }

        /// <inheritdoc />
        public virtual void CancelReturn(IReturnOrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }
            if (returnForm.Status == ReturnFormStatus.Complete || returnForm.Status == ReturnFormStatus.Canceled)
            {
                throw new InvalidOperationException($"A return that is {returnForm.Status} cannot be cancelled.");
            }

            returnForm.Status = ReturnFormStatus.Canceled;

            // The exchange order is cancelled and saved right away; the return form is left for the caller to save.
            if (returnForm.ExchangeOrderGroupId.HasValue)
            {
                var exchangeOrder = _orderRepository.Load<IPurchaseOrder>(returnForm.ExchangeOrderGroupId.Value);
                if (exchangeOrder != null)
                {
                    _purchaseOrderProcessor.CancelOrder(exchangeOrder);
                    _orderRepository.Save(exchangeOrder);
                }
            }
        }

        /// <inheritdoc />
        public virtual void AcknowledgeReceiptOfItems(IReturnOrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }
            if (returnForm.Status != ReturnFormStatus.AwaitingStockReturn)
            {
                throw new InvalidOperationException($"The items of a return that is {returnForm.Status} cannot be received.");
            }

            returnForm.Status = ReturnFormStatus.AwaitingCompletion;
        }

        /// <inheritdoc />
        public virtual void InvalidatePromotions(IPurchaseOrder purchaseOrder, IReturnOrderForm returnForm)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException(nameof(purchaseOrder));
            }
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            // Quantities returned per entry over the returns that are not cancelled, this one included.
            var returns = purchaseOrder.ReturnForms.Where(f => f.Status != ReturnFormStatus.Canceled).ToList();
            if (!returns.Contains(returnForm))
            {
                returns.Add(returnForm);
            }
            var returned = Sum(returns.SelectMany(f => f.GetAllLineItems()), l => l.ReturnQuantity);
            var ordered = Sum(purchaseOrder.Forms.SelectMany(f => f.GetAllLineItems()), l => l.Quantity);

            // Order and shipping discounts need the promotion engine to be checked again and are kept.
            returnForm.Promotions.Clear();
            foreach (var promotion in purchaseOrder.Forms.SelectMany(f => f.Promotions))
            {
                if (promotion.Entries != null && promotion.Entries.Count > 0 && promotion.Entries.All(e =>
                    returned.TryGetValue(e.EntryCode, out var quantity) && ordered.TryGetValue(e.EntryCode, out var all) && quantity >= all))
                {
                    returnForm.Promotions.Add(promotion);
                }
            }
        }

        private static Dictionary<string, decimal> Sum(IEnumerable<ILineItem> lineItems, Func<ILineItem, decimal> quantity)
        {
            return lineItems.GroupBy(l => l.Code).ToDictionary(g => g.Key, g => g.Sum(quantity));
        }
    }
}
