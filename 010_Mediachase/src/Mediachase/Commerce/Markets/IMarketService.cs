using System.Collections.Generic;

namespace Mediachase.Commerce.Markets
{
    /// <summary>
    /// Reads and keeps the markets.
    /// </summary>
    public interface IMarketService
    {
        /// <summary>
        /// Gets all markets.
        /// </summary>
        IEnumerable<IMarket> GetAllMarkets();

        /// <summary>
        /// Gets the market with the given id.
        /// </summary>
        /// <param name="marketId">The market id.</param>
        /// <returns>The market, or null when there is none.</returns>
        IMarket GetMarket(MarketId marketId);

        /// <summary>
        /// Saves a new market; its id must be unique.
        /// </summary>
        void CreateMarket(IMarket market);

        /// <summary>
        /// Saves changes to a market.
        /// </summary>
        void UpdateMarket(IMarket market);

        /// <summary>
        /// Deletes the market with the given id.
        /// </summary>
        void DeleteMarket(MarketId marketId);
    }
}
