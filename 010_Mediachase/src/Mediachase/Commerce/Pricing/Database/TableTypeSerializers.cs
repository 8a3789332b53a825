/*
 * Turns collections of pricing and catalog data into DataTables, each with fixed column names and
 * types. Every method builds a new table, adds its columns, then adds one row per input item in
 * the order the items are enumerated, with no filtering or deduplication. Most methods pass row
 * values by position to Rows.Add, so their column order and value order must stay in step. The
 * price value serializer can first run the values through an IPriceOptimizer from the service
 * locator. The price detail serializer puts inserts, updates and deletions into one table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing.Database
{
    internal static class TableTypeSerializers
    {
        /// <summary>
        /// Gives one CurrencyCode row per currency. A repeated currency becomes repeated rows, and
        /// an empty sequence gives a table with the column but no rows.
        /// </summary>
        public static DataTable CreateCurrencyCodesTable(IEnumerable<Currency> currencies)
        {
            var table = new DataTable();
            table.Columns.Add("CurrencyCode", typeof(string));

            foreach (var currency in currencies)
            {
                table.Rows.Add(currency.CurrencyCode);
            }

            return table;
        }

        /// <summary>
        /// Each pricing item becomes a (PriceTypeId, PriceCode) row, in that column order.
        /// </summary>
        public static DataTable CreateCustomerPricingTable(IEnumerable<CustomerPricing> customerPricing)
        {
            var table = new DataTable();
            table.Columns.Add("PriceTypeId", typeof(int));
            table.Columns.Add("PriceCode", typeof(string));

            foreach (var pricing in customerPricing)
            {
                table.Rows.Add(pricing.PriceTypeId, pricing.PriceCode);
            }

            return table;
        }

        /// <summary>
        /// Only the entry code of each catalog key is kept, so two keys with the same code give two
        /// identical rows.
        /// </summary>
        public static DataTable CreateCatalogKeysTable(IEnumerable<CatalogKey> catalogKeys)
        {
            var table = new DataTable();
            table.Columns.Add("CatalogEntryCode", typeof(string));

            foreach (var catalogKey in catalogKeys)
            {
                table.Rows.Add(catalogKey.CatalogEntryCode);
            }

            return table;
        }

        /// <summary>
        /// Each dictionary entry becomes a row holding the enum key as its int value and the
        /// definition's Description as PriceTypeName.
        /// </summary>
        public static DataTable CreatePriceTypesTable(IDictionary<CustomerPricing.PriceType, PriceTypeDefinition> priceTypes)
        {
            var table = new DataTable();
            table.Columns.Add("PriceTypeId", typeof(int));
            table.Columns.Add("PriceTypeName", typeof(string));

            foreach (var pricing in priceTypes)
            {
                // The cast is needed because the column is typed int while the key is an enum.
                table.Rows.Add((int)pricing.Key, pricing.Value.Description);
            }

            return table;
        }

        /// <summary>
        /// The quantity is stored as decimal next to the entry code taken from the nested catalog
        /// key.
        /// </summary>
        public static DataTable CreateCatalogKeysAndQuantitiesTable(IEnumerable<CatalogKeyAndQuantity> values)
        {
            var table = new DataTable();
            table.Columns.Add("CatalogEntryCode", typeof(string));
            table.Columns.Add("Quantity", typeof(decimal));

            foreach (var value in values)
            {
                table.Rows.Add(value.CatalogKey.CatalogEntryCode, value.Quantity);
            }

            return table;
        }

        /// <summary>
        /// Builds the full price row layout. When optimizePrice is true, the rows come from the
        /// optimizer's output instead of the input sequence, and only that path writes real
        /// MaxQuantity values.
        /// </summary>
        public static DataTable CreatePriceValuesTable(IEnumerable<IPriceValue> priceValues, bool optimizePrice)
        {
            var table = new DataTable();
            table.Columns.Add(new DataColumn("CatalogEntryCode", typeof(string)));
            table.Columns.Add(new DataColumn("MarketId", typeof(string)));
            table.Columns.Add(new DataColumn("CurrencyCode", typeof(string)));
            table.Columns.Add(new DataColumn("PriceTypeId", typeof(int)));
            table.Columns.Add(new DataColumn("PriceCode", typeof(string)));
            // Setting the date-time mode to Utc marks ValidFrom and ValidUntil as UTC times rather
            // than unspecified ones.
            table.Columns.Add(new DataColumn("ValidFrom", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });
            table.Columns.Add(new DataColumn("ValidUntil", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });
            table.Columns.Add(new DataColumn("MinQuantity", typeof(decimal)));
            table.Columns.Add(new DataColumn("MaxQuantity", typeof(decimal)));
            table.Columns.Add(new DataColumn("UnitPrice", typeof(decimal)));

            if (optimizePrice)
            {
                // Create the pricing that is going to be serialized
                var values = ServiceLocator.Current.GetInstance<IPriceOptimizer>().OptimizePrices(priceValues);

                foreach (var value in values)
                {
                    // Missing ValidUntil and MaxQuantity values become DBNull.Value, because a
                    // DataRow holds a missing value as DBNull rather than as a C# null.
                    table.Rows.Add(value.CatalogKey.CatalogEntryCode, 
                        value.MarketId.Value,
                        value.UnitPrice.Currency.CurrencyCode,
                        value.CustomerPricing.PriceTypeId, 
                        value.CustomerPricing.PriceCode, 
                        value.ValidFrom, 
                        value.ValidUntil.HasValue ? value.ValidUntil.Value : System.DBNull.Value,
                        value.MinQuantity, 
                        value.MaxQuantity.HasValue ? value.MaxQuantity.Value : System.DBNull.Value,
                        value.UnitPrice.Amount);
                }
            }
            else
            {
                // Writes the input values as they are. MaxQuantity is DBNull in every row here,
                // while a missing ValidUntil becomes DBNull as above.
                foreach (var value in priceValues)
                {
                    table.Rows.Add(value.CatalogKey.CatalogEntryCode, 
                        value.MarketId.Value,
                        value.UnitPrice.Currency.CurrencyCode,
                        value.CustomerPricing.PriceTypeId, 
                        value.CustomerPricing.PriceCode, 
                        value.ValidFrom, 
                        value.ValidUntil.HasValue ? value.ValidUntil.Value : System.DBNull.Value,
                        value.MinQuantity, 
                        System.DBNull.Value,
                        value.UnitPrice.Amount);
                }
            }

            return table;
        }

        /// <summary>
        /// Builds one table that carries both inserts or updates and deletions, in that order. If
        /// either argument is null, that part is skipped, so passing two nulls returns a table with
        /// no rows.
        /// </summary>
        public static DataTable CreatePriceDetailTable(IEnumerable<IPriceDetailValue> insertsAndUpdates, IEnumerable<long> deletes)
        {
            var table = new DataTable();
            table.Columns.Add(new DataColumn("PriceValueId", typeof(long)));
            table.Columns.Add(new DataColumn("CatalogEntryCode", typeof(string)));
            table.Columns.Add(new DataColumn("MarketId", typeof(string)));
            table.Columns.Add(new DataColumn("CurrencyCode", typeof(string)));
            table.Columns.Add(new DataColumn("PriceTypeId", typeof(int)));
            table.Columns.Add(new DataColumn("PriceCode", typeof(string)));
            table.Columns.Add(new DataColumn("ValidFrom", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });
            table.Columns.Add(new DataColumn("ValidUntil", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });
            table.Columns.Add(new DataColumn("MinQuantity", typeof(decimal)));
            table.Columns.Add(new DataColumn("UnitPrice", typeof(decimal)));

            if (insertsAndUpdates != null)
            {
                foreach (var value in insertsAndUpdates)
                {
                    // Values are set by column name here, so the order of assignments does not
                    // need to follow the column order.
                    var row = table.NewRow();

                    row["PriceValueId"] = value.PriceValueId;
                    row["CatalogEntryCode"] = value.CatalogKey.CatalogEntryCode;
                    row["MarketId"] = value.MarketId;
                    row["CurrencyCode"] = value.UnitPrice.Currency;
                    row["PriceTypeId"] = value.CustomerPricing.PriceTypeId;
                    row["PriceCode"] = value.CustomerPricing.PriceCode;
                    row["ValidFrom"] = value.ValidFrom;
                    // A null ValidUntil becomes DBNull; otherwise the date is stored.
                    row["ValidUntil"] = value.ValidUntil != null ? value.ValidUntil.GetValueOrDefault() : System.DBNull.Value;
                    row["MinQuantity"] = value.MinQuantity;
                    row["UnitPrice"] = value.UnitPrice.Amount;

                    table.Rows.Add(row);
                }
            }

            if (deletes != null)
            {
                // Create the price values that are to be deleted
                foreach (var id in deletes)
                {
                    // A deletion row sets only the id and a null CatalogEntryCode. Every other
                    // column keeps the DBNull default that NewRow gives it.
                    var row = table.NewRow();
                    row["PriceValueId"] = id;
                    row["CatalogEntryCode"] = null;

                    table.Rows.Add(row);
                }
            }

            return table;
        }
    }
}
