using System;
using System.IO;
using System.Linq;
using System.Web;
using Commerce.Tests.Part015;
using EPiServer.Business.Commerce.Welvoria.GiftCard;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Commerce.Core.Managers;
using Mediachase.Commerce.Orders;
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
            public TestPayment() : base((Mediachase.MetaDataPlus.Configurator.MetaClass)null) { }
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
