/*
 * Holds settable type names as strings, each a full type name, a comma, then an assembly name.
 * Every default points to a class in the Mediachase.Commerce assembly.
 */
namespace Mediachase.Commerce.Orders
{
    public class MappedTypes
    {
        public string ShoppingCartType { get; set; } = "Mediachase.Commerce.Orders.Cart,Mediachase.Commerce";
        public string PurchaseOrderType { get; set; } = "Mediachase.Commerce.Orders.PurchaseOrder,Mediachase.Commerce";
        public string OrderFormType { get; set; } = "Mediachase.Commerce.Orders.OrderForm,Mediachase.Commerce";
        public string PaymentPlanType { get; set; } = "Mediachase.Commerce.Orders.PaymentPlan,Mediachase.Commerce";
        public string LineItemType { get; set; } = "Mediachase.Commerce.Orders.LineItem,Mediachase.Commerce";
        public string OrderGroupAddressType { get; set; } = "Mediachase.Commerce.Orders.OrderAddress,Mediachase.Commerce";
        public string ShipmentType { get; set; } = "Mediachase.Commerce.Orders.Shipment,Mediachase.Commerce";
        /// <summary>
        /// Unlike the other defaults, the search type sits in the Search sub-namespace.
        /// </summary>
        public string OrderSearchType { get; set; } = "Mediachase.Commerce.Orders.Search.OrderSearch,Mediachase.Commerce";
    }
}
