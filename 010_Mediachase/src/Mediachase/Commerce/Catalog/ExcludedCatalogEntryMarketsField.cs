using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Markets;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Provides methods for manipulating the  Meta field that marks the CatalogEntry who doesn't belong to a specific market
    /// An market exclusion field has a field name of _ExcludedCatalogEntryMarkets
    /// </summary>
    public class ExcludedCatalogEntryMarketsField : RequiredMetaFieldBase
    {
        /// <summary>
        /// Supplies the market ids that become the field's dictionary values, both when the field
        /// is created and when it is updated.
        /// </summary>
        private readonly IMarketService _marketService;

        /// <summary>
        /// The name of the field
        /// </summary>
        public const string FieldName = "_ExcludedCatalogEntryMarkets";

        /// <summary>
        /// It's not recommended to use the standard column edit control for this field.
        /// </summary>
        /// <value><c>true</c> if [use standard edit control]; otherwise, <c>false</c>.</value>
        public override bool UseStandardEditControl => false;

        /// <summary>
        /// The field is attached only to the CatalogEntry meta class.
        /// </summary>
        public ExcludedCatalogEntryMarketsField(IMarketService marketService)
            : base(new[] { "CatalogEntry" })
        {
            _marketService = marketService;
        }
        #pragma warning disable 618
        /// <summary>
        /// Parameterless path resolves the market service from the service locator; warning 618
        /// (obsolete member use) is suppressed for that call.
        /// </summary>
        public ExcludedCatalogEntryMarketsField() : this(ServiceLocator.Current.GetInstance<IMarketService>())
        #pragma warning restore 618
        {
        }

        /// <summary>
        /// Gets the meta field for create.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public override MetaField GetMetaField(MetaDataContext context)
        {
            // An existing field is returned unchanged, so markets are seeded only at creation;
            // later markets come from UpdateMarketsDictionary.
            var res = MetaField.Load(context, FieldName);
            // If field wasn't found - create it
            if (res == null)
            {
                var strAppDataClassName = typeof(ExcludedCatalogEntryMarketsField).Namespace;
                // Multivalue enum lets one entry exclude several markets at once.
                res = MetaField.Create(
                    context,
                    strAppDataClassName,
                    FieldName,
                    "Catalog Entry Market Exclusions",
                    "Catalog Entry Market Exclusions",
                    MetaDataType.EnumMultiValue,
                    4,
                    true,
                    false,
                    true,
                    false);

                foreach (var market in _marketService.GetAllMarkets())
                {
                    res.Dictionary.Add(new MetaDictionaryItem(market.MarketId.Value));
                }
            }

            return res;
        }

        /// <summary>
        /// Adds missing markets to the list of available values in the market id meta field dictionary
        /// </summary>
        /// <param name="context">The context.</param>
        public void UpdateMarketsDictionary(MetaDataContext context)
        {
            var metaField = GetMetaField(context);
            //Make sure all current markids are dictionary values
            var dictionaryValues = metaField.Dictionary.Cast<MetaDictionaryItem>();

            // Case-insensitive set so a market id differing only in letter case from an existing
            // item is not added again.
            var existingValues = new HashSet<string>(dictionaryValues.Select(item => item.Value), StringComparer.OrdinalIgnoreCase);
            var marketsToAdd = _marketService.GetAllMarkets().Where(m => !existingValues.Contains(m.MarketId.Value));

            foreach (var market in marketsToAdd)
            {
                metaField.Dictionary.Add(market.MarketId.Value);
            }
        }

        /// <summary>
        /// Returns true when the row has no exclusion value or it is not a dictionary item array;
        /// false when any excluded item equals the market's id.
        /// </summary>
        public bool IsValidForMarket(CatalogEntryDto.CatalogEntryRow row, IMarket market)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            if (market == null)
            {
                throw new ArgumentNullException(nameof(market));
            }

            var fields = ObjectHelper.GetMetaFieldValues(row);
            bool result = true;

            if (fields != null && fields.ContainsKey(FieldName))
            {
                var catalogIds = fields[FieldName] as MetaDictionaryItem[];
                if (catalogIds != null)
                {
                    result = !catalogIds.Any(excludedMarket => market.MarketId.Equals(new MarketId(excludedMarket.Value)));
                }
            }

            return result;
        }

        /// <summary>
        /// Quotes each id and doubles embedded single quotes, e.g. {"US", "O'K"} gives 'US','O''K'.
        /// An empty collection gives an empty string; a null id gives ''.
        /// </summary>
        internal static string SqlMetaWhereClause(StringCollection markets)
        {
            //Builds a comma separated list of quoted market ids for use in the metamodel sql.
            const char quote = '\'';

            if (markets == null)
                throw new ArgumentNullException();

            if (markets.Count == 0)
            {
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();
            foreach (string marketId in markets)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(",");
                }

                stringBuilder.Append($"{quote}{marketId?.Replace("'", "''")}{quote}");
            }

            return stringBuilder.ToString();
        }
    }
}
