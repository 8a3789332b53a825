using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Data;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Reads and saves the currencies and their exchange rates. Reads are cached until a currency is
    /// saved.
    /// </summary>
    public static class CurrencyManager
    {
        private static readonly string _masterKey = CatalogCache.CreateCacheKey("currency");

        /// <summary>
        /// Gets all currencies with their rates.
        /// </summary>
        public static CurrencyDto GetCurrencyDto()
        {
            return Read(CatalogCache.CreateCacheKey("currency", "all"), CurrencyAdmin.Load);
        }

        /// <summary>
        /// Gets the currency with the given id.
        /// </summary>
        public static CurrencyDto GetCurrencyByCurrencyId(int currencyId)
        {
            return Read(CatalogCache.CreateCacheKey("currency", "id", currencyId.ToString(System.Globalization.CultureInfo.InvariantCulture)), () => CurrencyAdmin.LoadByCurrencyId(currencyId));
        }

        /// <summary>
        /// Gets the currency with the code of the given currency.
        /// </summary>
        public static CurrencyDto GetCurrencyByCurrency(Currency currency)
        {
            return Read(CatalogCache.CreateCacheKey("currency", "code", currency.CurrencyCode), () => CurrencyAdmin.LoadByCurrency(currency));
        }

        /// <summary>
        /// Saves the changed currencies and rates and drops the cached reads.
        /// </summary>
        public static void SaveCurrency(CurrencyDto dto)
        {
            CurrencyAdmin.Save(dto);
            CatalogCache.Remove(_masterKey);
        }

        private static CurrencyDto Read(string cacheKey, System.Func<CurrencyDto> load)
        {
            var expiration = ServiceLocator.Current.GetInstance<CatalogOptions>().GetCurrencyCacheExpiration();
            return CatalogCache.ReadThrough(cacheKey, new[] { _masterKey }, expiration, load);
        }
    }
}
