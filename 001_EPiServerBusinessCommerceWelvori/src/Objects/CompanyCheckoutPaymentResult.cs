/*
 * Reply for a payment step carrying the shipment-grouped checkout summary, a success flag, a
 * message and the anti-forgery token key.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CompanyCheckoutPaymentResult : IMessage, IAntiForgeryMessage
    {
        public CompanyCheckoutItemResult Result { get; set; }
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public string TokenKey { get; set; }
    }
}
