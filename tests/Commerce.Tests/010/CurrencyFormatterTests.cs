using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Shared;
using Xunit;

namespace Commerce.Tests.Part010
{
    [Collection("ServiceLocator")]
    public class CurrencyFormatterTests
    {
        [Fact]
        public void MoneyInTheTargetCurrencyOrWithoutCurrencyIsNotConverted()
        {
            var usd = new Money(10.005m, new Currency("USD"));

            Assert.Equal(usd, CurrencyFormatter.ConvertCurrency(usd, new Currency("USD")));
            Assert.True(CurrencyFormatter.CanBeConverted(new Currency("USD"), new Currency("USD")));
        }

        [Fact]
        public void ConvertsAtTheNewestRateOfTheSourceCurrencyAndRounds()
        {
            var previous = ServiceLocator.Current;
            ServiceLocator.SetLocator(new Locator(new CatalogOptions(), new MemoryObjectInstanceCache()));
            try
            {
                var usd = Currencies(1, "USD");
                usd.CurrencyRate.Rows.Add(1, 1, 2, 1.1d, 1.1d, new DateTime(2024, 1, 1), DateTime.UtcNow);
                usd.CurrencyRate.Rows.Add(2, 1, 2, 1.255d, 1.255d, new DateTime(2024, 6, 1), DateTime.UtcNow);
                Seed("USD", usd);
                Seed("SEK", Currencies(2, "SEK"));
                Seed("EUR", Currencies(3, "EUR"));

                var converted = CurrencyFormatter.ConvertCurrency(new Money(10.01m, new Currency("USD")), new Currency("SEK"));
                var precise = CurrencyFormatter.ConvertCurrencyWithFullPrecision(new Money(10.01m, new Currency("USD")), new Currency("SEK"));
                var noRate = new Money(5m, new Currency("USD"));

                Assert.Equal(new Money(12.56m, new Currency("SEK")), converted);
                Assert.Equal(12.56255m, precise.Amount);
                Assert.Equal(noRate, CurrencyFormatter.ConvertCurrency(noRate, new Currency("EUR")));
                Assert.False(CurrencyFormatter.CanBeConverted(new Currency("USD"), new Currency("EUR")));
            }
            finally
            {
                ServiceLocator.SetLocator(previous);
            }
        }

        private static CurrencyDto Currencies(int id, string code)
        {
            var dto = new CurrencyDto { EnforceConstraints = false };
            dto.Currency.Rows.Add(id, code, code, DateTime.UtcNow);
            return dto;
        }

        private static void Seed(string code, CurrencyDto dto)
        {
            CatalogCache.Insert(CatalogCache.CreateCacheKey("currency", "code", code), dto, TimeSpan.FromMinutes(5));
        }

        /// <summary>Stands in for the host's container, holding the catalog options and the cache.</summary>
        private class Locator : IServiceLocator
        {
            private readonly object[] _services;

            public Locator(params object[] services)
            {
                _services = services;
            }

            public object GetService(Type serviceType) => _services.FirstOrDefault(serviceType.IsInstanceOfType);

            public object GetInstance(Type serviceType) => GetService(serviceType) ?? throw new InvalidOperationException(serviceType.FullName);

            public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));

            public IEnumerable<object> GetAllInstances(Type serviceType) => new[] { GetService(serviceType) }.Where(x => x != null);

            public IEnumerable<TService> GetAllInstances<TService>() => GetAllInstances(typeof(TService)).Cast<TService>();

            public bool TryGetExistingInstance(Type serviceType, out object instance) => (instance = GetService(serviceType)) != null;

            public bool TryGetExistingInstance<TService>(out TService instance)
            {
                object value;
                var found = TryGetExistingInstance(typeof(TService), out value);
                instance = found ? (TService)value : default(TService);
                return found;
            }
        }
    }
}
