using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using Commerce.Tests.Part010;
using Commerce.Tests.Part012;
using Commerce.Tests.Part015;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Marketing.Objects;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using Xunit;
using PromotionHelper = EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper;

#pragma warning disable 618 // the legacy promotion system is marked obsolete
namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The storefront's promotion names for an entry (buy module, wish list, search results), from promotions kept in
    /// the database stand-in and evaluated by the legacy promotion engine for the visitor's market.
    /// </summary>
    [Collection("ServiceLocator")]
    public class PromotionHelperTests : IPromotionGroup, IPromotionHelper, IStoreHelper, IPromotionEntryPopulate, ICurrentMarket
    {
        private IMarket _market;
        private Mediachase.Commerce.Website.Helpers.PromotionHelper _website;

        public KeyValuePair<string, string> GetPromotionGroup(PromotionGroup.PromotionGroupKey key) => PromotionGroup.GetPromotionGroup(key);
        public PromotionContext PromotionContext { get => _website.PromotionContext; set => _website.PromotionContext = value; }
        public void Evaluate(PromotionFilter filter) => _website.Eval(filter);
        public Price GetSalePrice(Entry entry, decimal quantity) => new Price(new Money(20m, new Currency("USD")));
        public void Populate(PromotionEntry promotionEntry, Entry catalogEntry, MarketId marketId, Currency currency) { }
        public void Populate(PromotionEntry promotionEntry, Mediachase.Commerce.Orders.LineItem lineItem) => throw new NotSupportedException();
        public void PopulateCustom(PromotionEntry promotionEntry, object obj) => throw new NotSupportedException();
        public string GetEntryPath(Entry entry) => throw new NotSupportedException();
        public string GetEntryDisplayName(Entry entry) => throw new NotSupportedException();
        public Price GetCurrentPrice(Entry entry) => throw new NotSupportedException();
        public Price GetCurrentPrice(Entry entry, int minQuantity) => throw new NotSupportedException();
        public Price GetDiscountPrice(Entry entry) => throw new NotSupportedException();
        public Price GetDiscountPrice(Entry entry, Price mainPrice) => throw new NotSupportedException();
        public string GetThumbnailImageLink(Entry entry) => throw new NotSupportedException();
        public IMarket GetCurrentMarket() => _market;
        public void SetCurrentMarket(MarketId marketId) => throw new NotSupportedException();

        private static void Execute(string sql, Dictionary<string, object> parameters)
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

        private static void Promotion(int campaignId, string name, string entryCode, string couponCode = null)
        {
            Execute("insert into Promotion (Name, CampaignId, Status, PromotionGroup, CouponCode, OfferType, OfferAmount, CatalogEntryCode) " +
                "values (@Name, @Campaign, 'active', 'Entry', @Coupon, 1, 10, @Entry); " +
                "insert into PromotionLanguage (PromotionId, LanguageCode, DisplayName) select PromotionId, 'fr', 'Dix pour cent' from Promotion where Name = @Name",
                new Dictionary<string, object> { { "@Name", name }, { "@Campaign", campaignId }, { "@Coupon", (object)couponCode ?? DBNull.Value }, { "@Entry", entryCode } });
        }

        [Fact]
        public void An_entrys_promotion_names_are_the_active_promotions_on_it_in_the_market_without_coupons()
        {
            using (var host = new CommerceDatabaseHost())
            {
                string code = "Wine-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var marketId = new MarketId("H" + Guid.NewGuid().ToString("N").Substring(0, 6));
                var created = new MarketImpl(marketId) { MarketName = "Names", MarketDescription = "Names", DefaultCurrency = new Currency("USD"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
                created.CurrenciesCollection.Add(new Currency("USD"));
                host.Get<IMarketService>().CreateMarket(created);
                _market = host.Get<IMarketService>().GetMarket(marketId);
                int campaignId = new Random().Next(1, int.MaxValue);
                Execute("insert into Campaign (CampaignId, Name) values (@Campaign, 'Spring'); insert into CampaignMarket (CampaignId, MarketId) values (@Campaign, @Market)",
                    new Dictionary<string, object> { { "@Campaign", campaignId }, { "@Market", marketId.Value } });
                Promotion(campaignId, "Ten off " + code, code);
                Promotion(campaignId, "Other " + code, code + "-other");
                Promotion(campaignId, "Coupon " + code, code, "SAVE" + code);

                IServiceLocator hostLocator = ServiceLocator.Current;
                ServiceLocator.SetLocator(new OverridingLocator(hostLocator, new Dictionary<Type, object> { { typeof(ICurrentMarket), this } }));
                try
                {
                    _website = new Mediachase.Commerce.Website.Helpers.PromotionHelper();
                    var helper = new PromotionHelper(this, this, this, null, this, (record, language) => record.PromotionItem.DataRow.Name + "/" + language, new Currency("USD"), marketId);
                    var entry = new Entry { ID = code, Name = code, Nodes = new CatalogNodes { CatalogNode = new CatalogNode[0] }, ItemAttributes = new ItemAttributes { MinQuantity = 0, MaxQuantity = 6 } };
                    Assert.Equal(new[] { "Ten off " + code + "/fr" }, helper.GetPromotionsName(entry, "fr"));
                    // A second entry gets only its own names, not those of the one before.
                    entry.ID = code + "-other";
                    Assert.Equal(new[] { "Other " + code + "/en" }, helper.GetPromotionsName(entry, "en"));
                    Assert.Null(helper.GetPromotionsName(null, "en"));
                }
                finally
                {
                    ServiceLocator.SetLocator(hostLocator);
                }
            }
        }
    }
}
