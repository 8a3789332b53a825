using System;
using System.Globalization;
using EPiServer.Commerce.Serialization.Json;
using Mediachase.Commerce;
using Newtonsoft.Json;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class MoneyTests
    {
        [Fact]
        public void AddsAndSubtractsAmountsInOneCurrency()
        {
            var total = new Money(100m, "USD") - new Money(10m, "usd") + new Money(7m, new Currency("USD"));

            Assert.Equal(new Money(97m, "USD"), total);
            Assert.True(total > new Money(96.99m, "USD"));
        }

        [Fact]
        public void RefusesToMixCurrencies()
        {
            var dollars = new Money(1m, "USD");
            var euros = new Money(1m, "EUR");

            Assert.Throws<ArgumentException>(() => dollars + euros);
            Assert.Throws<ArgumentException>(() => dollars < euros);
            Assert.NotEqual(dollars, euros);
        }

        [Fact]
        public void RoundsToTheDecimalsOfTheCurrency()
        {
            Assert.Equal(1.01m, new Currency("USD").Round(1.005m));
            Assert.Equal(-1.01m, new Money(-1.005m, "USD").Round().Amount);
            // A code no culture uses keeps two decimals.
            Assert.Equal(2.35m, new Currency("XQQ").Round(2.345m));
        }

        [Fact]
        public void ConvertsBetweenCurrencyAndCode()
        {
            Currency currency = "sek";
            string code = currency;

            Assert.Equal("sek", code);
            Assert.Equal(new Currency("SEK"), currency);
            Assert.Equal(new Currency("SEK").GetHashCode(), currency.GetHashCode());
            Assert.True(((Currency)null).IsEmpty);
            Assert.Equal(Currency.Empty, default(Currency));
            Assert.Equal("12.50", new Money(12.5m, "USD").ToString("#0.00", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void FallsBackToTheDefaultCurrencyOnlyWhenNoneIsGiven()
        {
            var previous = Money.DefaultCurrencyFunction;
            try
            {
                Money.DefaultCurrencyFunction = () => new Currency("NOK");

                Assert.Equal(new Currency("NOK"), Money.CreateMoneyWithDefaultCurrencyFallback(5m, Currency.Empty).Currency);
                Assert.Equal(new Currency("DKK"), Money.CreateMoneyWithDefaultCurrencyFallback(5m, "DKK").Currency);
            }
            finally
            {
                Money.DefaultCurrencyFunction = previous;
            }
        }

        [Fact]
        public void ReadsAndWritesMoneyAsJson()
        {
            var converters = new JsonConverter[] { new MoneyConverter(), new CurrencyConverter() };

            var json = JsonConvert.SerializeObject(new Money(12.5m, "EUR"), converters);
            var read = JsonConvert.DeserializeObject<Money>(json, converters);

            Assert.Equal("{\"Amount\":12.5,\"Currency\":\"EUR\"}", json);
            Assert.Equal(new Money(12.5m, "EUR"), read);
            Assert.Equal(new Money(0m, "USD"), JsonConvert.DeserializeObject<Money>("{\"Currency\":\"USD\"}", converters));
            Assert.True(JsonConvert.DeserializeObject<Currency>("\"\"", converters).IsEmpty);
        }
    }
}
