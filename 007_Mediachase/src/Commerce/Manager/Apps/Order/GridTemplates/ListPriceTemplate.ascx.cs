/*
 * Shows a catalog entry's default unit price for the market and currency chosen in session. A
 * missing or empty session value falls back to MarketId.Default or to
 * Money.DefaultCurrencyFunction(). The market comes from the market service, and the price service
 * is asked for the default price in force at the current UTC time. When no price is returned, the
 * literal is left as it is.
 */
using System;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.InventoryService;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
	/// <summary>
	/// Summary description for ListPriceTemplate
	/// </summary>
	public partial class ListPriceTemplate : BaseUserControl, ICalretecListViewTemplate
	{
		#region ICalretecListViewTemplate Members

		private object _DataItem;
		public object DataItem
		{
			get { return _DataItem; }
			set { _DataItem = value; }
		}
		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			var item = DataItem as CatalogEntryDto.CatalogEntryRow;
			if (item != null)
			{
				// The "as string" casts turn a missing or non-string session value into null,
				// which then takes the fallback path.
				var selectedMarketSessionKey = Session["SelectedMarketSessionKey"] as string;
				var selectedCurrencySessionKey = Session["SelectedCurrencySessionKey"] as string;

				var selectedMarket = !String.IsNullOrEmpty(selectedMarketSessionKey) ? new MarketId(selectedMarketSessionKey) : MarketId.Default;
				var selectedCurrency = !String.IsNullOrEmpty(selectedCurrencySessionKey) ? new Currency(selectedCurrencySessionKey) : Money.DefaultCurrencyFunction();

				var market = ServiceLocator.Current.GetInstance<IMarketService>().GetMarket(selectedMarket);

				// The price key is the entry code wrapped in a CatalogKey, and DateTime.UtcNow
				// selects the price that is valid now.
				var defaultPrice = ServiceLocator.Current.GetInstance<Pricing.IPriceService>().GetDefaultPrice(market.MarketId, DateTime.UtcNow, new CatalogKey(item.Code), selectedCurrency);
				if (defaultPrice != null)
				{
					ListPriceLiteral.Text = defaultPrice.UnitPrice.ToString();
				}
			}
		}
	}
}
