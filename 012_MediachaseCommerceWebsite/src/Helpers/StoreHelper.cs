using System;
using System.Linq;
using System.Web.UI;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Marketing.Objects;
using Mediachase.Commerce.Pricing;

namespace Mediachase.Commerce.Website.Helpers
{
	/// <summary>
	/// Catalog display, link and price helpers of the store web site.
	/// </summary>
	public static class StoreHelper
	{
		/// <summary>
		/// The path of a payment method's user control; the folder is the payment method's system keyword.
		/// </summary>
		public const string PaymentPluginPath = "~/{0}/PaymentMethod.ascx";

		/// <summary>
		/// Gets the entry's display name: its "DisplayName" attribute, else its name.
		/// </summary>
		/// <param name="entry">The entry.</param>
		public static string GetEntryDisplayName(Entry entry)
		{
			ItemAttribute displayName = entry.ItemAttributes == null ? null : entry.ItemAttributes["DisplayName"];
			string value = displayName == null || displayName.Value == null ? null : displayName.Value.FirstOrDefault(v => !string.IsNullOrEmpty(v));
			return string.IsNullOrEmpty(value) ? entry.Name : value;
		}

		/// <summary>
		/// Gets the node's display name.
		/// </summary>
		/// <param name="node">The catalog node.</param>
		public static string GetNodeDisplayName(CatalogNode node)
		{
			return node == null ? string.Empty : node.Name;
		}

		/// <summary>
		/// Gets the application-relative link to the entry's page: its search-engine address in the site's language,
		/// else its address in any language, else the site root with the entry code, which the catalog entry route
		/// also takes.
		/// </summary>
		/// <param name="entry">The entry.</param>
		public static string GetEntryUrl(Entry entry)
		{
			Catalog.Dto.CatalogEntryDto dto = CatalogContext.Current.GetCatalogEntryDto(entry.ID,
				new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo | CatalogEntryResponseGroup.ResponseGroup.ItemSeo));
			if (dto != null)
			{
				string language = SiteContext.Current.LanguageName;
				Catalog.Dto.CatalogEntryDto.CatalogItemSeoRow seo = dto.CatalogItemSeo.Cast<Catalog.Dto.CatalogEntryDto.CatalogItemSeoRow>()
					.Where(row => !string.IsNullOrEmpty(row.Uri))
					.OrderBy(row => string.Equals(row.LanguageCode, language, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
					.FirstOrDefault();
				if (seo != null)
					return "~/" + seo.Uri;
			}

			return "~/?ec=" + Uri.EscapeDataString(entry.ID);
		}

		/// <summary>
		/// Gets the path of the entry's page, the same link as <see cref="GetEntryUrl"/>.
		/// </summary>
		/// <param name="entry">The entry.</param>
		public static string GetEntryPath(Entry entry)
		{
			return GetEntryUrl(entry);
		}

		/// <summary>
		/// Gets the link to the thumbnail of the entry's first image, or of the image itself when it has no
		/// thumbnail; empty when the entry has no image.
		/// </summary>
		/// <param name="entry">The entry.</param>
		public static string GetThumbnailImageLink(Entry entry)
		{
			Image image = entry.ItemAttributes == null || entry.ItemAttributes.Images == null || entry.ItemAttributes.Images.Image == null
				? null : entry.ItemAttributes.Images.Image.FirstOrDefault();
			if (image == null)
				return string.Empty;

			return string.IsNullOrEmpty(image.ThumbnailUrl) ? image.Url : image.ThumbnailUrl;
		}

		/// <summary>
		/// Gets the entry's sale price for the quantity in the current market.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <param name="quantity">The quantity.</param>
		public static Price GetSalePrice(Entry entry, decimal quantity)
		{
			return GetSalePrice(entry, quantity, ServiceLocator.Current.GetInstance<ICurrentMarket>().GetCurrentMarket());
		}

		/// <summary>
		/// Gets the entry's lowest price for all customers at the quantity in the market, in the site's currency when
		/// the market sells in it, else in the market's default currency; zero when there is none (a product, priced
		/// through its variations), which the storefront's compare view takes as not to be bought.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="market">The market.</param>
		public static Price GetSalePrice(Entry entry, decimal quantity, IMarket market)
		{
			Currency currency = SiteContext.Current.Currency;
			if (market.Currencies != null && !market.Currencies.Contains(currency))
				currency = market.DefaultCurrency;

			PriceFilter filter = new PriceFilter
			{
				Currencies = new[] { currency },
				Quantity = quantity,
				CustomerPricing = new[] { CustomerPricing.AllCustomers }
			};
			IPriceValue price = ServiceLocator.Current.GetInstance<IPriceService>()
				.GetPrices(market.MarketId, DateTime.UtcNow, new CatalogKey(entry.ID), filter)
				.OrderBy(value => value.UnitPrice.Amount)
				.FirstOrDefault();

			return new Price(price == null ? new Money(0m, currency) : price.UnitPrice);
		}

		/// <summary>
		/// Gets the entry's price for one item in the market less the discounts of the active promotions on entries
		/// that apply to it (not below zero), coupon promotions left out; its sale price when none applies, null
		/// when it has none (a sale price of zero).
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <param name="catalogName">The names of the catalogs the entry is in, separated by semicolons.</param>
		/// <param name="catalogNodeCode">The codes of the nodes the entry is in, separated by semicolons.</param>
		/// <param name="market">The market.</param>
		public static Price GetDiscountPrice(Entry entry, string catalogName, string catalogNodeCode, IMarket market)
		{
			Price salePrice = GetSalePrice(entry, 1, market);
			if (salePrice.Money.Amount == 0)
				return null;

#pragma warning disable 618 // the legacy promotion system the storefront still runs on
			PromotionEntriesSet entries = new PromotionEntriesSet();
			entries.Entries.Add(new PromotionEntry(catalogName, catalogNodeCode, entry.ID, salePrice.Money.Amount) { Quantity = 1 });
			PromotionContext context = new PromotionContext(market.MarketId)
			{
				TargetGroup = PromotionGroup.GetPromotionGroup(PromotionGroup.PromotionGroupKey.Entry).Key,
				SourceEntriesSet = entries,
				TargetEntriesSet = entries
			};
			MarketingContext.Current.EvaluatePromotions(context, new PromotionFilter());
			decimal discount = context.PromotionResult.PromotionRecords.Sum(record => record.Amount);
#pragma warning restore 618

			return new Price(new Money(Math.Max(0m, salePrice.Money.Amount - discount), salePrice.Money.Currency));
		}

		/// <summary>
		/// Loads the user control of the payment method with the system keyword into the parent's page.
		/// </summary>
		/// <param name="parent">The control that loads it.</param>
		/// <param name="systemKeyword">The payment method's system keyword.</param>
		public static Control LoadPaymentPlugin(Control parent, string systemKeyword)
		{
			return parent.Page.LoadControl(string.Format(PaymentPluginPath, systemKeyword));
		}
	}
}
