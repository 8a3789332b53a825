/*
 * Holds a cached order-group tax total and its up-to-date flag.
 */
namespace EPiServer.Commerce.Order.Internal
{
    public interface IOrderGroupCalculatedAmount
    {
        bool IsTaxTotalUpToDate { get; set; }

        decimal TaxTotal { get; set; }
    }
}
