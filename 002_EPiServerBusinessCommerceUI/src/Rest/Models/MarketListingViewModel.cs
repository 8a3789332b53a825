/*
 * Carries the market list and the default market to the client; the parameterless constructor
 * leaves both null.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.UI.Rest.Models
{
    /// <summary>
    /// Market list to use with the api.
    /// </summary>
    public class MarketListingViewModel
    {
        public MarketListingViewModel()
        {
        }

        public MarketListingViewModel(IEnumerable<MarketViewModel> markets, MarketViewModel defaultMarket)
        {
            this.AllMarkets = markets;
            this.DefaultMarket = defaultMarket;
        }

        public IEnumerable<MarketViewModel> AllMarkets { get; set; }

        public MarketViewModel DefaultMarket { get; set; }
    }
}
