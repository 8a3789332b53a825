/*
 * Holds metaclass names as settable strings, each starting from a default that can be replaced on
 * its own.
 */
namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The classnames for all metaclasses.
    /// </summary>
    public class MetaClassNames
    {
        public string PurchaseOrderClass { get; set; } = "PurchaseOrder";
        public string PaymentPlanClass { get; set; } = "PaymentPlan";
        public string ShoppingCartClass { get; set; } = "ShoppingCart";
        /// <summary>
        /// The form, line item, shipment and address defaults end in Ex, unlike the three order
        /// group names above.
        /// </summary>
        public string OrderFormClass { get; set; } = "OrderFormEx";
        public string LineItemClass { get; set; } = "LineItemEx";
        public string ShipmentClass { get; set; } = "ShipmentEx";
        public string OrderAddressClass { get; set; } = "OrderGroupAddressEx";
    }
}
