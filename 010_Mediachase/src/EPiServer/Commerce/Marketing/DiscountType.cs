/*
 * Lists the kinds of discount: none, line item, order, shipping or manual.
 */
namespace EPiServer.Commerce.Marketing
{
    public enum DiscountType
    {
        None,

        LineItem,

        Order,

        Shipping,

        Manual
    }
}
