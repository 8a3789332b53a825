using System.Collections.Generic;
using System.Workflow.ComponentModel;
using Mediachase.Commerce.Inventory;

namespace Mediachase.Commerce.Workflow.Activities
{
    /// <summary>
    /// The base of the activities that hand shipments to a pickup warehouse: the warehouse each shipment is picked up
    /// from, by shipment id.
    /// </summary>
    public abstract class HandoffActivityBase : OrderGroupActivityBase
    {
        public static DependencyProperty PickupWarehouseInShipmentProperty = DependencyProperty.Register("PickupWarehouseInShipment", typeof(Dictionary<int, IWarehouse>), typeof(HandoffActivityBase));

        public Dictionary<int, IWarehouse> PickupWarehouseInShipment
        {
            get { return (Dictionary<int, IWarehouse>)GetValue(PickupWarehouseInShipmentProperty); }
            set { SetValue(PickupWarehouseInShipmentProperty, value); }
        }
    }
}
