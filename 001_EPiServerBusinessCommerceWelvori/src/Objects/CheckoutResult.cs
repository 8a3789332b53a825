/*
 * Reply from a checkout step. Besides the success flag, message and anti-forgery token key, it
 * carries delivery options, address validation results, flags for multiple-shipment and
 * billing-address errors, payment costs and the placed order's content.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CheckoutResult : IMessage, IAntiForgeryMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public string TokenKey { get; set; }
        public IEnumerable<DeliveryOption> DeliveryOptions { get; set; }
        public IEnumerable<ValidateAddressResult> ValidateAddressResults { get; set; }
        public bool ErrorInMultipleShipment { get; set; }
        public bool ErrorInBillingAddress { get; set; }
        public PaymentCost PaymentCost { get; set; }
        public OrderContent OrderContent { get; set; }
    }
}
