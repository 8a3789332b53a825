using System;
using System.Linq;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Shared;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Currencies and their rates saved through the currency manager and used to convert money.</summary>
    [Collection("ServiceLocator")]
    public class CurrencyManagerTests
    {
        [Fact]
        public void Currencies_and_a_rate_are_saved_used_to_convert_money_and_deleted_and_a_duplicate_code_is_refused()
        {
            using (new CommerceDatabaseHost())
            {
                var now = DateTime.UtcNow;
                var dto = new CurrencyDto();
                foreach (var code in new[] { "NZD", "ISK" })
                {
                    var row = dto.Currency.NewCurrencyRow();
                    row.CurrencyCode = code;
                    row.Name = code + " dollars";
                    row.ModifiedDate = now;
                    dto.Currency.AddCurrencyRow(row);
                }
                CurrencyManager.SaveCurrency(dto);

                var from = CurrencyManager.GetCurrencyByCurrency(new Currency("NZD"));
                int toId = CurrencyManager.GetCurrencyByCurrency(new Currency("ISK")).Currency.Single().CurrencyId;
                var rate = from.CurrencyRate.NewCurrencyRateRow();
                rate.FromCurrencyId = from.Currency.Single().CurrencyId;
                rate.ToCurrencyId = toId;
                rate.AverageRate = rate.EndOfDayRate = 80;
                rate.CurrencyRateDate = rate.ModifiedDate = now;
                from.CurrencyRate.AddCurrencyRateRow(rate);
                CurrencyManager.SaveCurrency(from);

                Assert.Equal(800m, CurrencyFormatter.ConvertCurrency(new Money(10m, new Currency("NZD")), new Currency("ISK")).Amount);
                Assert.Equal("ISK dollars", CurrencyManager.GetCurrencyByCurrencyId(toId).Currency.Single().Name);

                var duplicate = new CurrencyDto();
                var again = duplicate.Currency.NewCurrencyRow();
                again.CurrencyCode = "NZD";
                again.Name = "Again";
                again.ModifiedDate = now;
                duplicate.Currency.AddCurrencyRow(again);
                Assert.ThrowsAny<Exception>(() => CurrencyManager.SaveCurrency(duplicate));

                var all = CurrencyManager.GetCurrencyDto();
                foreach (var row in all.Currency.Where(r => r.CurrencyCode == "NZD" || r.CurrencyCode == "ISK").ToList())
                {
                    row.Delete();
                }
                CurrencyManager.SaveCurrency(all);
                Assert.Empty(CurrencyManager.GetCurrencyByCurrency(new Currency("NZD")).Currency);
                Assert.Equal(10m, CurrencyFormatter.ConvertCurrency(new Money(10m, new Currency("NZD")), new Currency("ISK")).Amount);
            }
        }
    }
}
