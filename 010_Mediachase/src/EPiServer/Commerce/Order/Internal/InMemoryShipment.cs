/*
 * Keeps a shipment in memory, either empty or as a copy of another IShipment, together with its
 * discount and calculated shipping amounts. The copy constructor rebuilds the address and line
 * items as new in-memory objects. It carries over cost, tax and the up-to-date flags when the
 * source tracks them. The parent order group is copied as a reference and can be replaced through
 * SetParentOrderGroup, which InMemoryReturnOrderForm calls for its shipments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Presents a shipment that only works in-memory and doesn't support being persisted into the database
    /// </summary>
    public class InMemoryShipment : IShipment, IShipmentDiscountAmount, IShipmentCalculatedAmount
    {
        /// <summary>
        /// Null with the parameterless constructor. The copy constructor takes the source's parent,
        /// so the copy points at the source's order group until SetParentOrderGroup is called.
        /// </summary>
        private IOrderGroup _parentOrderGroup;

        private readonly List<ILineItem> _lineItems;

        /// <summary>
        /// Creates an instance of <see cref="InMemoryShipment"/>.
        /// </summary>
        public InMemoryShipment()
        {
            // Cost, tax and discount keep their defaults of 0, both up-to-date flags are false,
            // and the parent stays null.
            _lineItems = new List<ILineItem>();
            Properties = new Hashtable();
        }

        /// <summary>
        /// Creates an instance of <see cref="InMemoryShipment"/>.
        /// </summary>
        /// <param name="shipment"></param>
        public InMemoryShipment(IShipment shipment)
        {
            PickListId = shipment.PickListId;
            ShipmentId = shipment.ShipmentId;
            ShipmentTrackingNumber = shipment.ShipmentTrackingNumber;
            // A missing address stays null rather than becoming an empty in-memory address.
            ShippingAddress = shipment.ShippingAddress != null ? new InMemoryOrderAddress(shipment.ShippingAddress) : null;
            ShippingMethodId = shipment.ShippingMethodId;
            WarehouseCode = shipment.WarehouseCode;
            OrderShipmentStatus = shipment.OrderShipmentStatus;
            ShippingMethodName = shipment.ShippingMethodName;
            Properties = new Hashtable(shipment.Properties ?? new Hashtable());

            // If the source doesn't implement IShipmentCalculatedAmount, cost and tax stay 0 and
            // both flags stay false, so the amounts are treated as needing recalculation.
            if (shipment is IShipmentCalculatedAmount priceAmount)
            {
                ((IShipmentCalculatedAmount) this).ShippingCost = priceAmount.ShippingCost;
                ((IShipmentCalculatedAmount) this).ShippingTax = priceAmount.ShippingTax;
                ((IShipmentCalculatedAmount) this).IsShippingCostUpToDate = priceAmount.IsShippingCostUpToDate;
                ((IShipmentCalculatedAmount) this).IsShippingTaxUpToDate = priceAmount.IsShippingTaxUpToDate;
            }

            // GetShipmentDiscount returns 0 when the source has no discount member.
            // SetShipmentDiscount always stores the value here because this class implements
            // IShipmentDiscountAmount.
            this.SetShipmentDiscount(shipment.GetShipmentDiscount());

            _lineItems = new List<ILineItem>(shipment.LineItems.Select(lineItem => new InMemoryLineItem(lineItem)));
            _parentOrderGroup = shipment.ParentOrderGroup;
        }

        /// <inheritdoc />
        public ICollection<ILineItem> LineItems => _lineItems;

        /// <inheritdoc />
        public OrderShipmentStatus OrderShipmentStatus { get; set; }

        /// <inheritdoc />
        public int? PickListId { get; set; }

        /// <inheritdoc />
        public int ShipmentId { get; set; }

        /// <inheritdoc />
        public string ShipmentTrackingNumber { get; set; }

        /// <inheritdoc />
        public string ShippingMethodName { get; set; }

        /// <inheritdoc />
        public IOrderAddress ShippingAddress { get; set; }

        /// <inheritdoc />
        public Guid ShippingMethodId { get; set; }

        /// <inheritdoc />
        public string WarehouseCode { get; set; }

        /// <inheritdoc />
        public Hashtable Properties { get; }

        /// <inheritdoc />
        public IOrderGroup ParentOrderGroup => _parentOrderGroup;

        /// <summary>
        /// These explicit members are reached only by casting. That is how extension methods such
        /// as GetShipmentDiscount, SetShipmentDiscount and ResetUpToDateFlags read and write them.
        /// </summary>
        decimal IShipmentDiscountAmount.ShipmentDiscount { get; set; }

        decimal IShipmentCalculatedAmount.ShippingCost { get; set; }

        decimal IShipmentCalculatedAmount.ShippingTax { get; set; }

        bool IShipmentCalculatedAmount.IsShippingCostUpToDate { get; set; }

        bool IShipmentCalculatedAmount.IsShippingTaxUpToDate { get; set; }

        internal void SetParentOrderGroup(IOrderGroup orderGroup) => _parentOrderGroup = orderGroup;
    }
}
