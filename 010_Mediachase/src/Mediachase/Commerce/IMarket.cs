using System.Collections.Generic;
using System.Globalization;

namespace Mediachase.Commerce
{
    /// <summary>
    /// Market defines the domain and language specific information and rules which will apply during a transaction like someone is shopping a cart and 
    /// checkout on this cart.
    /// 
    /// Market defines
    /// - Market Name and Description
    /// - default language
    /// - list of supported languages
    /// - default currency
    /// - list of supported currencies
    /// - list of countries which are allowed to come to your store in this defined market.
    /// Each language can be used in multiple markets. Language adds market aware attribute to a node and entry in catalogs so the same entry can be defined with
    /// different prices in different markets. For example while a product may be the same across all markets, its pricing may vary depending on the market, 
    /// so that price differences between USA and Europe exist.
    /// 
    /// Similar, Currency also add on this feature. Currencies are added by markets from the global currency list.  Same product can be defined in multiple currencies.
    /// 
    /// Both of these language and currencies defines culture info for validation and formatting.      
    /// </summary>
    public interface IMarket
    {
        /// <summary>
        /// Gets the market id.
        /// </summary>
        /// <value>The id of the market.</value>
        MarketId MarketId { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        bool IsEnabled { get; }

        /// <summary>
        /// Gets the name of the market.
        /// </summary>
        /// <value>The name of the market.</value>
        string MarketName { get; }

        /// <summary>
        /// Gets the description of the market.
        /// </summary>
        /// <value>The description of the market.</value>
        string MarketDescription { get; }

        /// <summary>
        /// Gets the default language.
        /// </summary>
        /// <value>The default language.</value>
        CultureInfo DefaultLanguage { get; }

        /// <summary>
        /// Gets the languages.
        /// </summary>
        /// <value>The languages.</value>
        IEnumerable<CultureInfo> Languages { get; }

        /// <summary>
        /// Gets the default currency.
        /// </summary>
        /// <value>The default currency.</value>
        Currency DefaultCurrency { get; }

        /// <summary>
        /// Gets the currencies.
        /// </summary>
        /// <value>The currencies.</value>
        IEnumerable<Currency> Currencies { get; }

        /// <summary>
        /// Gets the countries.
        /// </summary>
        /// <value>The countries.</value>
        IEnumerable<string> Countries { get; }

        /// <summary>
        /// Gets a value indicating whether [prices include tax].
        /// </summary>
        /// <value><c>true</c> if [prices include tax]; otherwise, <c>false</c>.</value>
        bool PricesIncludeTax { get; }
    }
}
