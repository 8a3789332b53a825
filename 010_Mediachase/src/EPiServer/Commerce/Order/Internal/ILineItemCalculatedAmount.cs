/*
 * Holds a cached line-item sales tax with a flag marking it current.
 */
namespace EPiServer.Commerce.Order.Internal
{
    public interface ILineItemCalculatedAmount
    {
        bool IsSalesTaxUpToDate { get; set; }

        decimal SalesTax { get; set; }
        
        bool PricesIncludeTax { get; }
    }
}
