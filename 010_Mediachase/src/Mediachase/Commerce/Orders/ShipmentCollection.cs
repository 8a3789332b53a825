using System;
using Mediachase.Commerce.Storage;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Contains the <see cref="Shipment"/> objects of an order form.
    /// </summary>
    [Serializable]
    public class ShipmentCollection : MetaStorageCollectionBase<Shipment>
    {
        private OrderForm _Parent;

        /// <summary>
        /// Gets the order form.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public OrderForm Parent
        {
            get { return _Parent; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShipmentCollection"/> class.
        /// </summary>
        /// <param name="parent">The order form.</param>
        public ShipmentCollection(OrderForm parent)
        {
            _Parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShipmentCollection"/> class with no order form.
        /// </summary>
        public ShipmentCollection()
        {
        }

        /// <summary>
        /// Adds a shipment and points it at the order form.
        /// </summary>
        public override int Add(Shipment value)
        {
            value.SetParent(_Parent);
            return base.Add(value);
        }

        /// <summary>
        /// Adds a new shipment of the configured class.
        /// </summary>
        public Shipment AddNew()
        {
            Shipment shipment = (Shipment)OrderContext.Current.ShipmentClassInfo.CreateInstance();
            Add(shipment);
            return shipment;
        }

        /// <summary>
        /// Points the collection and its shipments at the order form.
        /// </summary>
        internal void SetParent(OrderForm form)
        {
            _Parent = form;
            foreach (Shipment shipment in this)
            {
                shipment.SetParent(form);
            }
        }
    }
}
