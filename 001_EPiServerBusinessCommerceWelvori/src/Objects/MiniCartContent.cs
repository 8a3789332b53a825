/*
 * Holds the mini cart summary: item count, subtotal as Money and its formatted text.
 */
using Mediachase.Commerce;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class MiniCartContent
    {
        public decimal ItemCount { get; set; }
        public string FormattedSubtotal { get; set; }
        public Money Subtotal { get; set; }
    }
}
