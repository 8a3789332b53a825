/*
 * Number and email address of a placed order.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class OrderContent
    {
        public string OrderNumber { get; set; }
        public string EmailAddress { get; set; }
    }
}
