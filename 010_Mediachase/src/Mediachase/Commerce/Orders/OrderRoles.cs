using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Contains standard system role names
    /// </summary>
    public static class OrderRoles
    {
        /// <summary>
        /// OrderRoles reads its values once, at type initialization, so role names configured later
        /// are not picked up.
        /// </summary>
        private static Injected<OrderOptions> _orderOptions = default;

        /// <summary>
        /// Order Supervisor
        /// </summary>
        public static string OrderSupervisorRole { get; } = _orderOptions.Service.Roles["OrderSupervisorRole"];

        /// <summary>
        /// Order Manager
        /// </summary>
        public static string OrderManagerRole { get; } = _orderOptions.Service.Roles["OrderManagerRole"];

        /// <summary>
        /// Shipping Manager
        /// </summary>
        public static string ShippingManagerRole { get; } = _orderOptions.Service.Roles["ShippingManagerRole"];

        /// <summary>
        /// Receiving Manager
        /// </summary>
        public static string ReceivingManagerRole { get; } = _orderOptions.Service.Roles["ReceivingManagerRole"];
    }
}
