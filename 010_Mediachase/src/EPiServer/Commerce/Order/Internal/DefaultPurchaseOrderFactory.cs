/*
 * Builds the objects a return against an existing purchase order needs: a return form, a return
 * shipment, return line items and an exchange payment. Each method creates a new object from the
 * data it is given and returns it without adding it to any order, so the caller must attach it.
 * The return form's number comes from the injected generator. The other methods copy values from
 * the original shipment or line item, or look up a payment method. The type is registered as
 * transient, so every resolve gives a new factory.
 */
using EPiServer.Framework;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using System.Linq;
using EPiServer.Security;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Create purchase orders and its inner objects such as return form, exchange payment, etc.
    /// </summary>
    [ServiceConfiguration(typeof(IPurchaseOrderFactory), Lifecycle = ServiceInstanceScope.Transient)]
    public class DefaultPurchaseOrderFactory : IPurchaseOrderFactory
    {
        /// <summary>
        /// Supplies the return number for each new return form; it is set once in the constructor.
        /// </summary>
        private readonly IReturnOrderNumberGenerator _returnOrderNumberGenerator;

        public DefaultPurchaseOrderFactory(IReturnOrderNumberGenerator returnOrderNumberGenerator)
        {
            _returnOrderNumberGenerator = returnOrderNumberGenerator;
        }

        /// <summary>
        /// Creates the return order form.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public virtual IReturnOrderForm CreateReturnOrderForm(IPurchaseOrder purchaseOrder)
        {
            // OrigOrderFormId links only to the first form of the order and is null when the order
            // has no forms. The new form starts as a refund awaiting stock return, and its creator
            // is the contact of the current principal.
            return new OrderForm
            {
                Name = OrderForm.ReturnName,
                OrigOrderFormId = purchaseOrder.Forms.FirstOrDefault()?.OrderFormId,
                ReturnType = "Refund",
                Status = ReturnFormStatus.AwaitingStockReturn.ToString(),
                RMANumber = _returnOrderNumberGenerator.GenerateReturnOrderFormNumber(purchaseOrder),
                CreatorId = PrincipalInfo.CurrentPrincipal.GetContactId().ToString()
            };
        }

        /// <summary>
        /// Creates the return shipment.
        /// </summary>
        /// <param name="originalShipment">The original shipment.</param>
        /// <returns></returns>
        public virtual IShipment CreateReturnShipment(IShipment originalShipment)
        {
            // The tracking number field holds the original shipment's id as text, which ties the
            // return shipment back to the one it reverses.
            var returnShipment = new Shipment
            {
                ShippingMethodId = originalShipment.ShippingMethodId,
                ShippingMethodName = originalShipment.ShippingMethodName,
                ShipmentTrackingNumber = originalShipment.ShipmentId.ToString()
            };
            ((IShipment)returnShipment).ShippingAddress = originalShipment.ShippingAddress;

            return returnShipment;
        }

        /// <summary>
        /// Creates the return line item.
        /// </summary>
        /// <param name="originalLineItem">The original line item.</param>
        /// <param name="returnQuantity">The return quantity.</param>
        /// <param name="returnReason">The return reason.</param>
        /// <returns></returns>
        public virtual IReturnLineItem CreateReturnLineItem(ILineItem originalLineItem, decimal returnQuantity, string returnReason)
        {
            // Quantity keeps the originally ordered amount while ReturnQuantity holds what comes
            // back. For example, ordering 5 and returning 2 gives Quantity 5 and ReturnQuantity 2.
            var returnLineItem = new LineItem
            {
                Code = originalLineItem.Code,
                DisplayName = originalLineItem.DisplayName,
                PlacedPrice = originalLineItem.PlacedPrice,
                OrigLineItemId = originalLineItem.LineItemId,
                Quantity = originalLineItem.Quantity,
                ReturnQuantity = returnQuantity,
                ReturnReason = returnReason,
                IsGift = originalLineItem.IsGift
            };
            // The discount helpers read 0 from a source that lacks ILineItemDiscountAmount and
            // round the value to 9 decimal places before storing it.
            returnLineItem.SetEntryDiscountValue(originalLineItem.GetEntryDiscountValue());
            returnLineItem.SetOrderDiscountValue(originalLineItem.GetOrderDiscountValue());
            ((ILineItem)returnLineItem).InventoryTrackingStatus = originalLineItem.InventoryTrackingStatus;
            ((ILineItem)returnLineItem).TaxCategoryId = originalLineItem.TaxCategoryId;
            return returnLineItem;
        }

        /// <summary>
        /// Creates the exchange payment.
        /// </summary>
        /// <returns></returns>
        public virtual IPayment CreateExchangePayment()
        {
            var payment = new ExchangePayment();
            // The first payment method row returned for language "en" whose system keyword is
            // "Exchange" gives the payment its method id and name.
            foreach (PaymentMethodDto.PaymentMethodRow paymentMethodRow in PaymentManager.GetPaymentMethods("en", true).PaymentMethod.Rows)
            {
                if (paymentMethodRow.SystemKeyword == "Exchange")
                {
                    payment.PaymentMethodId = paymentMethodRow.PaymentMethodId;
                    payment.PaymentMethodName = paymentMethodRow.Name;
                    break;
                }
            }
            // If no row matches, the payment is returned with its method id and name left unset.
            return payment;
        }
    }
}
