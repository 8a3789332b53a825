namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Produces numbers for return order forms and for exchange orders; both methods take a
    /// purchase order.
    /// </summary>
    public interface IReturnOrderNumberGenerator
    {
        /// <summary>
        /// Generates an return order number given a return/exchange order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns>
        /// The return order number.
        /// </returns>
        string GenerateReturnOrderFormNumber(IPurchaseOrder purchaseOrder);

        /// <summary>
        /// Generates an exchange order number given a purchase order.
        /// </summary>
        /// <param name="exchangeOrder">The exchange order.</param>
        /// <returns>
        /// The generated exchange order number.
        /// </returns>
        string GenerateExchangeOrderNumber(IPurchaseOrder exchangeOrder);
    }
}
