using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// A cart of the "SerializedCarts" feature: kept whole in memory and stored serialized in one field instead of
    /// the order tables, so, unlike a stored <see cref="Cart"/>, it is no <see cref="OrderGroup"/> and the cart
    /// workflows do not run on it; its line items are validated through the order API.
    /// </summary>
    public class SerializableCart : InMemoryOrderGroup, ICart
    {
        /// <summary>
        /// Copies the cart's market, currency, customer, forms, shipments and line items.
        /// </summary>
        public SerializableCart(IOrderGroup cart) : base(cart)
        {
        }
    }
}
