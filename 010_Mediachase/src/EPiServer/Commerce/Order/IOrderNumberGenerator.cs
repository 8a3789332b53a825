namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Produces the order number for a purchase order; orderGroup may be optional for some
    /// implementations.
    /// </summary>
    public interface IOrderNumberGenerator
    {
        /// <summary>
        /// Generates an order number given a purchase order.
        /// </summary>
        /// <param name="orderGroup">The optional dependency required by the order number generator.</param>
        /// <returns>The generated purchase order number.</returns>
        string GenerateOrderNumber(IOrderGroup orderGroup);
    }
}
