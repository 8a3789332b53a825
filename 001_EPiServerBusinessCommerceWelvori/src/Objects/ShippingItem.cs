/*
 * A product id and quantity inside one ShippingPackage.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ShippingItem
    {
        public string ProductId { get; set; }
        public decimal Quantity { get; set; }
    }
}
