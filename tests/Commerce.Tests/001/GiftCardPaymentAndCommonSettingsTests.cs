using System;
using System.IO;
using System.Linq;
using System.Web;
using Commerce.Tests.Part015;
using EPiServer.Business.Commerce.Welvoria.GiftCard;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Commerce.Core.Managers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The gift-card gateway, called as the payment activity calls an IPaymentGateway, and the common settings
    /// (default currency and language) it and the session currency module read on the database stand-in.
    /// </summary>
    [Collection("ServiceLocator")]
    public class GiftCardPaymentAndCommonSettingsTests
    {
        internal static void InstallGiftCardClass()
        {
            if (DataContext.Current.MetaModel.MetaClasses["GiftCard"] != null)
                return;
            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            {
                MetaClass metaClass = DataContext.Current.MetaModel.CreateMetaClass("GiftCard", "Gift card", "Gift cards", "cls_GiftCard", PrimaryKeyIdValueType.Identity);
                using (MetaFieldBuilder builder = new MetaFieldBuilder(metaClass))
                {
                    metaClass.TitleFieldName = "GiftCardNumber";
                    builder.CreateText("GiftCardNumber", "Number", false, 100, false);
                    builder.CreateText("GiftCardSecurityCode", "Security code", false, 100, false);
                    builder.CreateDateTime("ExpirationDate", "Expires", true, false);
                    builder.CreateCurrency("Amount", "Amount", true, null, true);
                    builder.SaveChanges();
                }
                scope.SaveChanges();
            }
        }

        internal static PrimaryKeyId AddCard(string number, string code, DateTime expires, decimal amount)
        {
            var card = BusinessManager.InitializeEntity("GiftCard");
            card["GiftCardNumber"] = number;
            card["GiftCardSecurityCode"] = code;
            card["ExpirationDate"] = expires;
            card["Amount"] = amount;
            return BusinessManager.Create(card);
        }

        private static bool Pay(string number, string code, decimal amount, out string message)
        {
            IPaymentGateway gateway = new GiftCardPaymentGateway();
            var payment = new GiftCardPayment { GiftCardNumber = number, GiftCardSecurityCode = code, Amount = amount };
            message = null;
            return gateway.ProcessPayment(payment, ref message);
        }

        [Fact]
        public void PaymentsAreTakenOffTheBalanceOfAKnownUnexpiredCardOnly()
        {
            using (new DatabaseHost(typeof(DataContext)))
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                InstallGiftCardClass();
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
                var cardId = AddCard("GC1" + suffix, "111", DateTime.Today.AddMonths(1), 50m);
                AddCard("GC2" + suffix, "222", DateTime.Today.AddDays(-2), 50m);
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
                // With no currency cookie the site context takes the currency of the shopper's culture.
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                try
                {
                    Assert.True(Pay("GC1" + suffix, "111", 20m, out _));
                    Assert.True(Pay("GC1" + suffix, "111", 25m, out _));
                    Assert.Equal(5m, (decimal)BusinessManager.Load("GiftCard", cardId)["Amount"]);
                    // More than the balance left.
                    Assert.False(Pay("GC1" + suffix, "111", 6m, out _));
                    Assert.Equal(5m, (decimal)BusinessManager.Load("GiftCard", cardId)["Amount"]);
                    // A wrong security code, and an expired card.
                    Assert.False(Pay("GC1" + suffix, "999", 1m, out string wrongCode));
                    Assert.False(Pay("GC2" + suffix, "222", 1m, out string expired));
                    Assert.NotEqual(wrongCode, expired);
                }
                finally
                {
                    HttpContext.Current = null;
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void APaymentInTheSitesCurrencyIsConvertedToTheDefaultCurrencyOfTheCardsBalance()
        {
            Part012.WebsiteTests.SetApplicationPaths();
            using (new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                InstallGiftCardClass();
                // Koruna at 0.04 dollars; the default currency, that of the balance, is the dollar.
                if (!CurrencyManager.GetCurrencyByCurrency(new Currency("CZK")).Currency.Any())
                {
                    var currencies = new CurrencyDto();
                    currencies.Currency.AddCurrencyRow("CZK", "Czech koruna", DateTime.UtcNow);
                    CurrencyManager.SaveCurrency(currencies);
                }
                var koruna = CurrencyManager.GetCurrencyByCurrency(new Currency("CZK"));
                var rate = koruna.CurrencyRate.NewCurrencyRateRow();
                rate.FromCurrencyId = koruna.Currency.Single().CurrencyId;
                rate.ToCurrencyId = CurrencyManager.GetCurrencyByCurrency(new Currency("USD")).Currency.Single().CurrencyId;
                rate.AverageRate = rate.EndOfDayRate = 0.04;
                rate.CurrencyRateDate = rate.ModifiedDate = DateTime.UtcNow;
                koruna.CurrencyRate.AddCurrencyRateRow(rate);
                CurrencyManager.SaveCurrency(koruna);

                string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
                var cardId = AddCard("GK" + suffix, "333", DateTime.Today.AddMonths(1), 50m);
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
                try
                {
                    SiteContext.Current.Currency = new Currency("CZK");
                    Assert.True(Pay("GK" + suffix, "333", 250m, out _));
                    Assert.Equal(40m, (decimal)BusinessManager.Load("GiftCard", cardId)["Amount"]);
                    // 1,025 koruna are 41 dollars, one more than the balance.
                    Assert.False(Pay("GK" + suffix, "333", 1025m, out _));
                    Assert.Equal(40m, (decimal)BusinessManager.Load("GiftCard", cardId)["Amount"]);
                }
                finally
                {
                    HttpContext.Current = null;
                }
            }
        }

        [Fact]
        public void TheDefaultCurrencyAndLanguageComeFromTheCommonSettings()
        {
            using (new DatabaseHost(typeof(DataContext)))
            {
                Assert.Equal("USD", CommonSettingsManager.GetDefaultCurrency());
                Assert.Equal("en-us", CommonSettingsManager.GetDefaultLanguage());
                var rows = (SettingsDto.CommonSettingsRow[])CommonSettingsManager.GetSettingsDto().CommonSettings.Select("Name='" + CommonSettingsManager.SettingsNames.DefaultCurrencyCode + "'");
                Assert.Equal("USD", rows.Single().Value);
            }
        }

        /// <summary>A payment of no meta class, so that no meta-data database is needed.</summary>
        private class TestPayment : Payment
        {
            public TestPayment() : base(null) { }
        }

        [Fact]
        public void APaymentOfAnotherKindIsRefused()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            try
            {
                string message = null;
                IPaymentGateway gateway = new GiftCardPaymentGateway();
                var error = Assert.Throws<Mediachase.Commerce.Orders.Exceptions.PaymentException>(() => gateway.ProcessPayment(new TestPayment(), ref message));
                Assert.Equal("Payment information is not specified", message);
                Assert.Contains(message, error.Message);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
