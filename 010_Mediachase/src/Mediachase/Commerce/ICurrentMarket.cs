/*
 * Gets the current market, or sets it by MarketId.
 */
namespace Mediachase.Commerce
{
    public interface ICurrentMarket
    {
        IMarket GetCurrentMarket();
        void SetCurrentMarket(MarketId marketId);
    }
}
