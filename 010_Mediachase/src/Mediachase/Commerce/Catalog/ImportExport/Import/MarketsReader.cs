using System;
using System.Globalization;
using System.Linq;
using Mediachase.Commerce.Markets;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    /// <summary>
    /// Reads the Market elements of the dictionaries and creates or merges the markets. An import
    /// only adds to a stored market: it never disables it or removes its currencies, languages or
    /// countries.
    /// </summary>
    internal class MarketsReader
    {
        private readonly CatalogImportContext _context;
        private readonly IMarketService _marketService;

        public MarketsReader(CatalogImportContext context, IMarketService marketService)
        {
            _context = context;
            _marketService = marketService;
        }

        public void Read()
        {
            foreach (var xMarket in _context.StreamElements("Market"))
            {
                var market = new MarketImpl(new MarketId(xMarket.Get("MarketId")))
                {
                    IsEnabled = xMarket.GetBoolOrDefault("IsEnabled"),
                    MarketName = xMarket.Get("MarketName"),
                    // A market with no description falls back to its name.
                    MarketDescription = xMarket.Get("MarketDescription") ?? xMarket.Get("MarketName")
                };

                var defaultCurrency = xMarket.GetStringOrNull("DefaultCurrency");
                if (defaultCurrency != null)
                {
                    market.DefaultCurrency = new Currency(defaultCurrency);
                }

                var defaultLanguage = xMarket.GetStringOrNull("DefaultLanguage");
                if (defaultLanguage != null)
                {
                    market.DefaultLanguage = new CultureInfo(defaultLanguage);
                }

                foreach (var currency in ReadList(xMarket, "Currencies", "Currency"))
                {
                    market.CurrenciesCollection.Add(new Currency(currency));
                }

                foreach (var language in ReadList(xMarket, "Languages", "Language"))
                {
                    market.LanguagesCollection.Add(new CultureInfo(language));
                }

                foreach (var country in ReadList(xMarket, "Countries", "Country"))
                {
                    market.CountriesCollection.Add(country);
                }

                var oldMarket = _marketService.GetMarket(market.MarketId);
                if (oldMarket == null)
                {
                    _marketService.CreateMarket(market);
                    continue;
                }

                market.IsEnabled |= oldMarket.IsEnabled;
                foreach (var currency in oldMarket.Currencies.Where(c => !market.CurrenciesCollection.Contains(c)))
                {
                    market.CurrenciesCollection.Add(currency);
                }

                foreach (var language in oldMarket.Languages.Where(c => !market.Languages.Any(l => string.Equals(l.Name, c.Name, StringComparison.OrdinalIgnoreCase))))
                {
                    market.LanguagesCollection.Add(language);
                }

                foreach (var country in oldMarket.Countries.Where(c => !market.Countries.Any(l => string.Equals(l, c, StringComparison.OrdinalIgnoreCase))))
                {
                    market.CountriesCollection.Add(country);
                }

                _marketService.UpdateMarket(market);
            }
        }

        private static string[] ReadList(System.Xml.Linq.XElement xMarket, string listName, string itemName)
        {
            var xList = xMarket.Element(listName);
            return xList == null ? new string[0] : xList.Elements(itemName).Select(x => x.Value).Distinct().ToArray();
        }
    }
}
