/*
 * Immutable pair of a line item's extended and discounted prices, as returned by the line item
 * calculator.
 */
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{
    public class LineItemPrices
    {
        public LineItemPrices(Money extendedPrice, Money discountedPrice)
        {
            ExtendedPrice = extendedPrice;
            DiscountedPrice = discountedPrice;
        }

        public Money ExtendedPrice { get; }
        public Money DiscountedPrice { get; }
    }
}
