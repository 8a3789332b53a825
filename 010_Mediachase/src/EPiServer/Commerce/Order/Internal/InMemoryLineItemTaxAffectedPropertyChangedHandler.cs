/*
 * Callback reporting whether shipping tax and shipping cost need updating.
 */
namespace EPiServer.Commerce.Order.Internal
{
    internal delegate void InMemoryLineItemTaxAffectedPropertyChangedHandler(
        bool needUpdateShippingTax,
        bool needUpdateShippingCost);
}
