using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Marketing.Objects;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Website.Helpers;
using Xunit;

#pragma warning disable 618 // the legacy promotion system is marked obsolete
namespace Commerce.Tests.Part012
{
    /// <summary>
    /// The store's discount prices and promotion names, from campaigns and promotions kept in the database stand-in
    /// and evaluated by the legacy promotion engine for the visitor's market.
    /// </summary>
    [Collection("ServiceLocator")]
    public class PromotionTests
    {
        private class CurrentMarket : ICurrentMarket
        {
            public IMarket Market;
            public IMarket GetCurrentMarket() => Market;
            public void SetCurrentMarket(MarketId marketId) => throw new NotSupportedException();
        }

        /// <summary>Creates a US-dollar market with a campaign running in it, and an entry selling there for 20.</summary>
        private static IMarket Market(CommerceDatabaseHost host, string entryCode, out int campaignId)
        {
            var marketId = new MarketId("P" + Guid.NewGuid().ToString("N").Substring(0, 6));
            var created = new MarketImpl(marketId) { MarketName = "Promotions", MarketDescription = "Promotions", DefaultCurrency = new Currency("USD"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
            created.CurrenciesCollection.Add(new Currency("USD"));
            host.Get<IMarketService>().CreateMarket(created);
            host.Get<IPriceService>().SetCatalogEntryPrices(new CatalogKey(entryCode), new IPriceValue[]
            {
                new PriceValue { CatalogKey = new CatalogKey(entryCode), MarketId = marketId, CustomerPricing = CustomerPricing.AllCustomers,
                    ValidFrom = DateTime.UtcNow.AddDays(-1), MinQuantity = 0, UnitPrice = new Money(20m, new Currency("USD")) }
            });
            campaignId = new Random().Next(1, int.MaxValue);
            Execute("insert into Campaign (CampaignId, Name) values (@Campaign, 'Spring'); insert into CampaignMarket (CampaignId, MarketId) values (@Campaign, @Market)",
                new Dictionary<string, object> { { "@Campaign", campaignId }, { "@Market", marketId.Value } });
            return host.Get<IMarketService>().GetMarket(marketId);
        }

        internal static void Promotion(int campaignId, string name, int offerType, decimal amount, string entryCode,
            string status = "active", DateTime? endDate = null, string couponCode = null, string nodeCode = null, string frenchName = null)
        {
            Execute("insert into Promotion (Name, CampaignId, Status, EndDate, PromotionGroup, CouponCode, OfferType, OfferAmount, CatalogNodeCode, CatalogEntryCode) " +
                "values (@Name, @Campaign, @Status, @EndDate, 'Entry', @Coupon, @Type, @Amount, @Node, @Entry); " +
                "insert into PromotionLanguage (PromotionId, LanguageCode, DisplayName) select PromotionId, 'fr', @French from Promotion where Name = @Name and @French is not null",
                new Dictionary<string, object>
                {
                    { "@Name", name }, { "@Campaign", campaignId }, { "@Status", status }, { "@EndDate", (object)endDate ?? DBNull.Value },
                    { "@Coupon", (object)couponCode ?? DBNull.Value }, { "@Type", offerType }, { "@Amount", amount },
                    { "@Node", (object)nodeCode ?? DBNull.Value }, { "@Entry", (object)entryCode ?? DBNull.Value }, { "@French", (object)frenchName ?? DBNull.Value }
                });
        }

        internal static void Execute(string sql, Dictionary<string, object> parameters)
        {
            using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
            {
                connection.Open();
                var command = new SqlCommand(sql, connection);
                foreach (var parameter in parameters)
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                command.ExecuteNonQuery();
            }
        }

        private static T InSite<T>(CommerceDatabaseHost host, IMarket market, Func<T> action)
        {
            IServiceLocator hostLocator = ServiceLocator.Current;
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The storefront's requests run in the visitor's culture, whose region gives the site's currency.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            ServiceLocator.SetLocator(new OverridingLocator(hostLocator, new Dictionary<Type, object> { { typeof(ICurrentMarket), new CurrentMarket { Market = market } } }));
            try
            {
                return action();
            }
            finally
            {
                ServiceLocator.SetLocator(hostLocator);
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                MarketingContext.Current.MarketingProfileContext.Clear();
            }
        }

        [Fact]
        public void An_entrys_discount_price_comes_from_a_promotion_of_a_campaign_in_its_market()
        {
            using (var host = new CommerceDatabaseHost())
            {
                string code = "Wine-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                IMarket market = Market(host, code, out int campaignId);
                var entry = new Entry { ID = code, Name = code };
                Assert.Equal(20m, InSite(host, market, () => StoreHelper.GetDiscountPrice(entry, "Wines", "Reds", market)).Money.Amount);

                Promotion(campaignId, "Quarter off " + code, 1, 25m, code, frenchName: "Un quart de moins");
                Price price = InSite(host, market, () => StoreHelper.GetDiscountPrice(entry, "Wines", "Reds", market));
                Assert.Equal(15m, price.Money.Amount);
                Assert.Equal("USD", price.Money.Currency.CurrencyCode);

                // The storefront's promotion names: the promotion found for the entry, with its name by language.
                PromotionItemRecord record = InSite(host, market, () =>
                {
                    var helper = new PromotionHelper();
                    var entries = new PromotionEntriesSet();
                    entries.Entries.Add(new PromotionEntry("Wines", "Reds", code, 20m) { Quantity = 2 });
                    helper.PromotionContext.TargetGroup = PromotionGroup.GetPromotionGroup(PromotionGroup.PromotionGroupKey.Entry).Key;
                    helper.PromotionContext.SourceEntriesSet = entries;
                    helper.PromotionContext.TargetEntriesSet = entries;
                    helper.Eval(new PromotionFilter());
                    return helper.PromotionContext.PromotionResult.PromotionRecords.Single();
                });
                Assert.Equal(10m, record.Amount);
                Assert.Equal("Un quart de moins", record.PromotionItem.DataRow.GetPromotionLanguageRows().Single(l => l.LanguageCode == "fr").DisplayName);

                // An amount off takes at most the price, and the discounts together leave the price at zero, not below.
                Promotion(campaignId, "Thirty off " + code, 2, 30m, code);
                Assert.Equal(0m, InSite(host, market, () => StoreHelper.GetDiscountPrice(entry, "Wines", "Reds", market)).Money.Amount);
            }
        }

        [Fact]
        public void Only_active_promotions_of_the_market_on_the_entry_count_and_coupon_promotions_only_when_their_code_is_entered()
        {
            using (var host = new CommerceDatabaseHost())
            {
                string code = "Cheese-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                IMarket market = Market(host, code, out int campaignId);
                Market(host, code + "-other", out int otherCampaignId);
                Promotion(campaignId, "Five off " + code, 2, 5m, code);
                Promotion(campaignId, "Reds " + code, 1, 10m, null, nodeCode: "Reds");
                Promotion(campaignId, "Suspended " + code, 1, 50m, code, status: "suspended");
                Promotion(campaignId, "Ended " + code, 1, 50m, code, endDate: DateTime.UtcNow.AddDays(-1));
                Promotion(campaignId, "Other entry " + code, 1, 50m, code + "-other");
                Promotion(otherCampaignId, "Other market " + code, 1, 50m, code);
                Promotion(campaignId, "Coupon " + code, 2, 100m, code, couponCode: "SAVE" + code);

                Func<PromotionFilter, string, string[]> names = (filter, coupon) => InSite(host, market, () =>
                {
                    if (coupon != null)
                        MarketingContext.Current.MarketingProfileContext[MarketingContext.ContextConstants.Coupons] = new List<string> { coupon };
                    var helper = new PromotionHelper();
                    var entries = new PromotionEntriesSet();
                    entries.Entries.Add(new PromotionEntry("Cheeses", "Hard;Reds", code, 20m) { Quantity = 1 });
                    helper.PromotionContext.TargetGroup = "Entry";
                    helper.PromotionContext.TargetEntriesSet = entries;
                    helper.Eval(filter);
                    return helper.PromotionContext.PromotionResult.PromotionRecords.Select(r => r.PromotionItem.DataRow.Name.Replace(" " + code, "")).OrderBy(n => n).ToArray();
                });

                Assert.Equal(new[] { "Five off", "Reds" }, names(new PromotionFilter(), null));
                Assert.Equal(new[] { "Five off", "Reds" }, names(new PromotionFilter { IncludeCoupons = true }, "OTHER"));
                Assert.Equal(new[] { "Coupon", "Five off", "Reds" }, names(new PromotionFilter { IncludeCoupons = true }, "save" + code));
                Assert.Equal(new[] { "Ended", "Five off", "Reds", "Suspended" }, names(new PromotionFilter { IncludeInactive = true }, null));
                Assert.Equal(new[] { "Ended", "Five off", "Other entry", "Reds", "Suspended" }, names(new PromotionFilter { IncludeInactive = true, IgnoreConditions = true }, null));

                // 20 less 5 and 10 %; the discount price leaves out coupon promotions.
                var entry = new Entry { ID = code, Name = code };
                Assert.Equal(13m, InSite(host, market, () => StoreHelper.GetDiscountPrice(entry, "Cheeses", "Reds", market)).Money.Amount);
                Assert.Equal(15m, InSite(host, market, () => StoreHelper.GetDiscountPrice(entry, "Cheeses", "Hard", market)).Money.Amount);
            }
        }
    }
}
