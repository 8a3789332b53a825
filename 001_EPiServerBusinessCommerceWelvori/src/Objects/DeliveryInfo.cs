/*
 * One delivery request: a quantity of a product bound for an address by a shipping method.
 * ShippingPackage groups these.
 */
using System;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class DeliveryInfo
    {
        public string ProductId { get; set; }
        public decimal Quantity { get; set; }
        public Guid AddressId { get; set; }
        public Guid ShippingMethodId { get; set; }
    }
}
