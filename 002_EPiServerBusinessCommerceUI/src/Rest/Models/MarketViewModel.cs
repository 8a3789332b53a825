/*
 * Flattens a market to its id string and name for the client; the parameterless constructor leaves
 * both null.
 */
using Mediachase.Commerce.Markets;

namespace EPiServer.Business.Commerce.UI.Rest.Models
{
    /// <summary>
    /// Market view model to use with the api.
    /// </summary>
    public class MarketViewModel
    {
        public MarketViewModel()
        {
        }

        public MarketViewModel(Mediachase.Commerce.IMarket market)
        {
            this.MarketId = market.MarketId.Value;
            this.MarketName = market.MarketName;
        }

        public string MarketId { get; set; }

        public string MarketName { get; set; }
    }
}
