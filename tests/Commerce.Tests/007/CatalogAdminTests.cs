using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Commerce.Tests.Part010;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Markets;
using Mediachase.Web.Console.Controls;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The catalog admin's delete commands on the rows checked in the currency and tax-category lists, invoked
	/// as 008's command handling invokes them, on the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CatalogAdminTests : IDisposable
	{
		private const string Assembly = ", Mediachase.Commerce.Manager";
		private readonly CommerceDatabaseHost _host = new CommerceDatabaseHost();

		public void Dispose()
		{
			_host.Dispose();
		}

		private static void Invoke(string handler, params int[] ids)
		{
			var args = new Dictionary<string, string> { { "GridId", "MyListView" }, { "GridSelectedItems", String.Join(";", ids.Select(id => CalretecListView.MakePrimaryKeyIdString(id.ToString(CultureInfo.InvariantCulture)))) + ";" } };
			((ICommand)AssemblyUtil.LoadObject(handler + Assembly)).Invoke(null, new CommandParameters("Delete", args));
		}

		private static int _nextCode = new Random().Next(256);

		/// <summary>A currency code of its own for each call of a run (random ones of two hex digits met now and then).</summary>
		private static string Code()
		{
			return "Q" + (_nextCode++ % 256).ToString("X2");
		}

		[Fact]
		public void Checked_currencies_are_deleted_up_to_one_that_a_market_uses()
		{
			string unused = Code(), used = Code();
			var dto = new CurrencyDto();
			foreach (var code in new[] { unused, used })
			{
				var row = dto.Currency.NewCurrencyRow();
				row.CurrencyCode = code;
				row.Name = code;
				row.ModifiedDate = DateTime.UtcNow;
				dto.Currency.AddCurrencyRow(row);
			}
			CurrencyManager.SaveCurrency(dto);
			var market = new MarketImpl(new MarketId("C" + used)) { MarketName = "Uses " + used, MarketDescription = String.Empty, DefaultCurrency = new Currency(used), DefaultLanguage = CultureInfo.GetCultureInfo("en") };
			market.CurrenciesCollection.Add(new Currency(used));
			_host.Get<IMarketService>().CreateMarket(market);
			int unusedId = CurrencyManager.GetCurrencyByCurrency(new Currency(unused)).Currency.Single().CurrencyId;
			int usedId = CurrencyManager.GetCurrencyByCurrency(new Currency(used)).Currency.Single().CurrencyId;

			Invoke("Mediachase.Commerce.Manager.Apps.Catalog.CommandHandlers.CurrencyDeleteHandler", unusedId, usedId);

			Assert.Empty(CurrencyManager.GetCurrencyByCurrency(new Currency(unused)).Currency);
			Assert.Single(CurrencyManager.GetCurrencyByCurrency(new Currency(used)).Currency);
		}

		[Fact]
		public void Checked_tax_categories_are_deleted_and_an_unknown_one_is_passed_over()
		{
			var dto = new CatalogTaxDto();
			var names = new[] { "Books " + Guid.NewGuid().ToString("N"), "Food " + Guid.NewGuid().ToString("N") };
			foreach (var name in names)
			{
				var row = dto.TaxCategory.NewTaxCategoryRow();
				row.Name = name;
				dto.TaxCategory.AddTaxCategoryRow(row);
			}
			CatalogTaxManager.SaveTaxCategory(dto);
			int[] ids = dto.TaxCategory.Select(r => r.TaxCategoryId).ToArray();

			Invoke("Mediachase.Commerce.Manager.Apps.Catalog.CommandHandlers.TaxCategoryDeleteHandler", ids[0], int.MaxValue, ids[1]);

			Assert.DoesNotContain(CatalogTaxManager.GetTaxCategories().TaxCategory, r => names.Contains(r.Name));
		}
	}
}
