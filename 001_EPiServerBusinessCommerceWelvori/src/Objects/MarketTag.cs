/*
 * Tag whose name is "marketid_" followed by the given market ID, so "US" becomes "marketid_US".
 */
using EPiServer.Common.Tags;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class MarketTag : Tag
    {
        public const string Prefix = "marketid_";

        public MarketTag()
        { }

        public MarketTag(string marketId)
            : base(Prefix + marketId)
        { }
    }
}
