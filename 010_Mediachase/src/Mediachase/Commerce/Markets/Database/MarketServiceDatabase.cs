using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using EPiServer.Framework;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using Mediachase.Commerce.Storage;
using System.Data.Common;

namespace Mediachase.Commerce.Markets.Database
{
    /// <summary>
    /// Database implementation of <see cref="IMarketService"/>.
    /// </summary>
    public class MarketServiceDatabase : IMarketService
    {
        /// <summary>
        /// The service locator is resolved on every call rather than once, so the current Commerce
        /// connection string is read each time.
        /// </summary>
        private static readonly Func<string> _defaultConnectionStringFunction = 
            () => ServiceLocator.Current.GetInstance<IConnectionStringHandler>().Commerce.ConnectionString;
        private static Func<string> _connectionStringFunction = null;
        /// <summary>
        /// This is a factory rather than a shared array, so each command gets its own mapping
        /// instances.
        /// </summary>
        private static readonly Func<DataTableMapping[]> MarketDtoTableMapping = () => DataHelper.MapTables(
                 "Market",
                 "MarketCurrencies",
                 "MarketLanguages",
                 "MarketCountries");

        /// <summary>
        /// Gets or sets the function providing the connection string used by the service. When not set, the configured Commerce connection string is used.
        /// </summary>
        public static Func<string> ConnectionStringFunction
        {
            // Setting this to null falls back to the configured Commerce connection string.
            get { return _connectionStringFunction ?? _defaultConnectionStringFunction; }
            set { _connectionStringFunction = value; }
        }

        /// <summary>
        /// Database access version of <see cref="IMarketService.GetAllMarkets()"/>
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<IMarket> GetAllMarkets()
        {
            List<MarketImpl> markets = null;

            using (var dataSet = new MarketDto())
            {
                DataService.LoadDataSet(new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_Market_GetAll",
                    TableMapping = MarketDtoTableMapping(),
                    DataSet = dataSet
                });
                
                markets = new List<MarketImpl>(dataSet.Market.Count);
                // Rows are turned into objects while the data set is still open, since it is
                // disposed when the using block ends.
                markets.AddRange(dataSet.Market.Select<MarketDto.MarketRow, MarketImpl>(r => DeserializeMarket(r)));
            }

            return markets;
        }

        /// <summary>
        /// Database access version of <see cref="IMarketService.GetMarket(MarketId)"/>
        /// </summary>
        /// <param name="marketId">The id of the market to return</param>
        /// <returns>The market with the given id</returns>
        public virtual IMarket GetMarket(MarketId marketId)
        {
            Validator.ThrowIfNullOrEmpty("marketId.Value", marketId.Value);

            MarketImpl market = null;

            using (var dataSet = new MarketDto())
            {
                DataCommand command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_Market_Get",
                    TableMapping = MarketDtoTableMapping(),
                    DataSet = dataSet
                };
                command.Parameters.Add(new DataParameter("MarketId", marketId.Value));

                DataService.LoadDataSet(command);

                // An unknown id leaves the Market table empty, and null is returned instead of
                // throwing.
                if (dataSet.Market.Count > 0)
                {
                    market = DeserializeMarket(dataSet.Market[0]);
                }
            }

            return market;
        }

        /// <summary>
        /// Database access version of <see cref="IMarketService.CreateMarket(IMarket)"/>
        /// </summary>
        /// <param name="market">The market object to be saved. MarketId has to be unique </param>
        public virtual void CreateMarket(IMarket market)
        {
            ModifyMarket(market, false);
        }

        /// <summary>
        /// Database access version of <see cref="IMarketService.UpdateMarket(IMarket)"/>
        /// </summary>
        /// <param name="market">The market object to be updated</param>
        public virtual void UpdateMarket(IMarket market)
        {
            ModifyMarket(market, true);
        }

        /// <summary>
        /// Database access version of <see cref="IMarketService.DeleteMarket(MarketId)"/>
        /// </summary>
        /// <param name="marketId">The marketId whose market should be deleted</param>
        public virtual void DeleteMarket(MarketId marketId)
        {
            Validator.ThrowIfNullOrEmpty("marketId.Value", marketId.Value);

            DataCommand command = new DataCommand
            {
                ConnectionString = ConnectionStringFunction(),
                CommandType = CommandType.StoredProcedure,
                CommandText = "calretec_Market_Delete"
            };
            command.Parameters.Add(new DataParameter("MarketId", marketId.Value));

            DataService.ExecuteNonExec(command);
        }

        private void ValidateMarketCodes(IMarket market)
        {
            // Only length is checked, at 8 characters or fewer; a null entry would throw here
            // before the request reaches the database.
            var invalidCountryCodes = market.Countries.Where(c => c.Length > 8);
            if (invalidCountryCodes.Any())
            {
                throw new ArgumentException("IMarket.Countries can only contain country codes, which can't be longer than 8 characters. These country codes are invalid: " + String.Join(",", invalidCountryCodes));
            }
        }

        /// <summary>
        /// Create and update send the same parameters and differ only in the stored procedure name.
        /// </summary>
        private void ModifyMarket(IMarket market, bool isUpdate)
        {
            Validator.ThrowIfNull("market", market);
            Validator.ThrowIfNullOrEmpty("market.MarketId.Value", market.MarketId.Value);
            Validator.ThrowIfNull("market.DefaultLanguage", market.DefaultLanguage);
            // DefaultCurrency is dereferenced directly, so this check needs its CurrencyCode to be
            // readable.
            Validator.ThrowIfNullOrEmpty("market.DefaultCurrency.CurrencyCode", market.DefaultCurrency.CurrencyCode);
            Validator.ThrowIfNull("market.MarketName", market.MarketName);
            Validator.ThrowIfNull("market.MarketDescription", market.MarketDescription);
            ValidateMarketCodes(market);

            // The hash sets remove duplicate codes, so each code is sent once even if the market
            // lists it twice.
            var currencyCodes = new HashSet<string>(market.Currencies.Select(c => c.CurrencyCode));
            var languageCodes = new HashSet<string>(market.Languages.Select(ci => ci.Name));

            // Default currency and Default language should always be saved in the CurrencyCodes and LanguageCodes tables.
            currencyCodes.Add(market.DefaultCurrency.CurrencyCode);
            // Adding the defaults here means a market whose lists are missing its default still
            // saves it; when the default is already present, the set ignores the second add.
            languageCodes.Add(market.DefaultLanguage.Name);

            DataCommand command = new DataCommand
            {
                ConnectionString = ConnectionStringFunction(),
                CommandType = CommandType.StoredProcedure
            };
            command.CommandText = isUpdate ? "calretec_Market_Update" : "calretec_Market_Create";

            command.Parameters.Add(new DataParameter("MarketId", market.MarketId.Value));
            command.Parameters.Add(new DataParameter("IsEnabled", market.IsEnabled));
            command.Parameters.Add(new DataParameter("MarketName", market.MarketName));
            command.Parameters.Add(new DataParameter("MarketDescription", market.MarketDescription));
            command.Parameters.Add(new DataParameter("DefaultCurrencyCode", market.DefaultCurrency.CurrencyCode));
            command.Parameters.Add(new DataParameter("DefaultLanguageCode", market.DefaultLanguage.Name));
            command.Parameters.Add(new DataParameter("CurrencyCodes", CreateCurrencyCodesTable(currencyCodes)));
            command.Parameters.Add(new DataParameter("LanguageCodes", CreateLanguageCodesTable(languageCodes)));
            // Country codes are sent as given, without removing duplicates, unlike currencies and
            // languages.
            command.Parameters.Add(new DataParameter("CountryCodes", CreateCountryCodesTable(market.Countries)));
            command.Parameters.Add(new DataParameter("PricesIncludeTax", market.PricesIncludeTax));

            DataService.ExecuteNonExec(command);
        }

        /// <summary>
        /// Identifier strings are interned, so markets loaded many times share one string instance
        /// per distinct code.
        /// </summary>
        private MarketImpl DeserializeMarket(MarketDto.MarketRow marketRow)
        {
            var market = new MarketImpl(new MarketId(string.Intern(marketRow.MarketId)))
            {
                IsEnabled = marketRow.IsEnabled,
                MarketName = String.Intern(marketRow.MarketName),
                MarketDescription = string.Intern(marketRow.MarketDescription),
                DefaultLanguage = new CultureInfo(marketRow.DefaultLanguageCode),
                DefaultCurrency = new Currency(String.Intern(marketRow.DefaultCurrencyCode)),
                PricesIncludeTax = marketRow.PricesIncludeTax
            };

            foreach (var row in marketRow.GetMarketCurrenciesRows())
            {
                market.CurrenciesCollection.Add(new Currency(String.Intern(row.CurrencyCode)));
            }

            foreach (var row in marketRow.GetMarketLanguagesRows())
            {
                market.LanguagesCollection.Add(new CultureInfo(row.LanguageCode));
            }

            foreach (var row in marketRow.GetMarketCountriesRows())
            {
                market.CountriesCollection.Add(row.CountryCode);
            }

            return market;
        }

        /// <summary>
        /// The column name must match the table-valued parameter the stored procedure expects.
        /// </summary>
        private DataTable CreateCurrencyCodesTable(IEnumerable<string> currencyCodes)
        {
            // Create the data table to be populated with currency codes
            DataTable currencyCodesTable = new DataTable();  
              
            // Create the data store to hold currency code strings
            currencyCodesTable.Columns.Add("CurrencyCode", typeof(string));  

            // Populate the data store with currency code strings
            foreach (string currencyCode in currencyCodes)  
            {  
                currencyCodesTable.Rows.Add(currencyCode);  
            }

            return currencyCodesTable;
        }

        /// <summary>
        /// The column name must match the table-valued parameter the stored procedure expects.
        /// </summary>
        private DataTable CreateLanguageCodesTable(IEnumerable<string> languageCodes)
        {
            // Create the data table to be populated with language codes
            DataTable languageCodesTable = new DataTable();

            // Create the data store to hold language code strings
            languageCodesTable.Columns.Add("LanguageCode", typeof(string));

            // Populate the data store with language code strings
            foreach (string languageCode in languageCodes)
            {
                languageCodesTable.Rows.Add(languageCode);
            }

            return languageCodesTable;
        }

        /// <summary>
        /// The column name must match the table-valued parameter the stored procedure expects.
        /// </summary>
        private DataTable CreateCountryCodesTable(IEnumerable<string> countryCodes)
        {
            // Create the data table to be populated with market country codes
            DataTable marketCountryCodesTable = new DataTable();

            // Create the data store to hold country code strings
            marketCountryCodesTable.Columns.Add("CountryCode", typeof(string));

            // Populate the data store with country code strings
            foreach (string countryCode in countryCodes)
            {
                marketCountryCodesTable.Rows.Add(countryCode);
            }

            return marketCountryCodesTable;
        }
    }
}
