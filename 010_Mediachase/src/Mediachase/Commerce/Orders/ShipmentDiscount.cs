using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A discount given on a shipment.
    /// </summary>
    [Serializable]
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class ShipmentDiscount : Discount
    {
        private Shipment _parent;

        /// <summary>
        /// Gets the shipment.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Shipment Parent => _parent;

        internal void SetParent(Shipment shipment)
        {
            _parent = shipment;
        }
    }

    /// <summary>
    /// Contains the discounts of a shipment.
    /// </summary>
    [Serializable]
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class ShipmentDiscountCollection : Storage.SimpleObjectCollectionBase<ShipmentDiscount>
    {
        private readonly Shipment _parent;

        public ShipmentDiscountCollection(Shipment parent)
        {
            _parent = parent;
        }

        public ShipmentDiscountCollection()
        {
        }

        public override int Add(ShipmentDiscount value)
        {
            value.SetParent(_parent);
            return base.Add(value);
        }
    }
}
