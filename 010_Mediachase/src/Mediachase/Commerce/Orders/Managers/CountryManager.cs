using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Reads the countries and their states or provinces.
    /// </summary>
    public static class CountryManager
    {
        private static readonly string[] CountryTables = { "Country", "StateProvince" };
        private static Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Gets the visible countries.
        /// </summary>
        public static CountryDto GetCountries()
        {
            return GetCountries(false);
        }

        /// <summary>
        /// Gets the countries.
        /// </summary>
        /// <param name="returnInactive">if set to <c>true</c> countries that are not visible are returned too.</param>
        public static CountryDto GetCountries(bool returnInactive)
        {
            return Load(OrderCache.CreateCacheKey("countries", returnInactive.ToString()), "[calretec_Country]",
                new DataParameter("ReturnInactive", returnInactive, DataParameterType.Bit));
        }

        /// <summary>
        /// Gets the country with the code.
        /// </summary>
        /// <param name="code">The country code.</param>
        /// <param name="returnInactive">if set to <c>true</c> a country that is not visible is returned too.</param>
        public static CountryDto GetCountry(string code, bool returnInactive)
        {
            return Load(OrderCache.CreateCacheKey("country-code", code ?? string.Empty, returnInactive.ToString()), "[calretec_Country_Code]",
                new DataParameter("Code", code, DataParameterType.NVarChar, 3),
                new DataParameter("ReturnInactive", returnInactive, DataParameterType.Bit));
        }

        private static CountryDto Load(string cacheKey, string procedure, params DataParameter[] parameters)
        {
            return OrderCache.ReadThrough(cacheKey, null, _orderOptions.Service.Cache.CountryCacheExpiration, delegate
            {
                var command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = procedure;
                command.Parameters = new DataParameters();
                foreach (var parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                command.DataSet = new CountryDto();
                command.TableMapping = DataHelper.MapTables(CountryTables);
                return (CountryDto)DataService.LoadDataSet(command).DataSet;
            });
        }
    }
}
