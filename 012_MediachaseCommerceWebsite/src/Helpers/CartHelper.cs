using System;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.MetaDataPlus;

namespace Mediachase.Commerce.Website.Helpers
{
	/// <summary>
	/// Works on one named cart of a customer in a market: the shopping basket or the wish list. The cart is loaded
	/// on first use, or created when the customer has none.
	/// </summary>
	public partial class CartHelper
	{
		/// <summary>
		/// The name of the wish list cart.
		/// </summary>
		public const string WishListName = Cart.WishListName;

		private readonly string _name;
		private readonly Guid _userId;
		private readonly IMarket _market;
		private Cart _cart;

		/// <summary>
		/// Initializes a helper for the current user's cart with the name, in the current market; the user is the
		/// security context's current user, under whom the storefront's other carts of the user are read.
		/// </summary>
		/// <param name="name">The cart name.</param>
		public CartHelper(string name)
			: this(name, SecurityContext.Current.CurrentUserId, ServiceLocator.Current.GetInstance<ICurrentMarket>().GetCurrentMarket())
		{
		}

		/// <summary>
		/// Initializes a helper for the user's cart with the name, in the market.
		/// </summary>
		/// <param name="name">The cart name.</param>
		/// <param name="userId">The customer id.</param>
		/// <param name="market">The market a new cart is created in.</param>
		public CartHelper(string name, Guid userId, IMarket market)
		{
			_name = name;
			_userId = userId;
			_market = market;
		}

		/// <summary>
		/// Gets the cart, loading it on first use; a new cart takes the market and its default currency.
		/// </summary>
		public Cart Cart
		{
			get
			{
				if (_cart == null)
				{
					Cart cart = OrderContext.Current.GetCart(_name, _userId);
					if (cart.ObjectState == MetaObjectState.Added && _market != null)
					{
						cart.MarketId = _market.MarketId;
						cart.BillingCurrency = _market.DefaultCurrency.CurrencyCode;
					}
					_cart = cart;
				}

				return _cart;
			}
		}

		/// <summary>
		/// Gets the first order form of the cart, added under the cart's name when the cart has none yet.
		/// </summary>
		public OrderForm OrderForm
		{
			get
			{
				if (Cart.OrderForms.Count == 0)
				{
					OrderForm form = (OrderForm)OrderContext.Current.OrderFormClassInfo.CreateInstance();
					form.Name = Cart.Name;
					Cart.OrderForms.Add(form);
				}
				return Cart.OrderForms[0];
			}
		}

		/// <summary>
		/// Gets the line items of all forms of the cart, leaving out those marked for deletion.
		/// </summary>
		public LineItem[] LineItems
		{
			get
			{
				return Cart.OrderForms.Cast<OrderForm>()
					.SelectMany(form => form.LineItems.Cast<LineItem>())
					.Where(item => item.ObjectState != MetaObjectState.Deleted)
					.ToArray();
			}
		}

		/// <summary>
		/// Gets whether the cart has no line items.
		/// </summary>
		public bool IsEmpty
		{
			get { return LineItems.Length == 0; }
		}

		/// <summary>
		/// Gets the number of items in the cart: the sum of the line items' quantities.
		/// </summary>
		public decimal GetTotalItemCount()
		{
			return LineItems.Sum(item => item.Quantity);
		}

		/// <summary>
		/// Finds the cart's address with the name, or null.
		/// </summary>
		/// <param name="name">The address name.</param>
		public OrderAddress FindAddressByName(string name)
		{
			return Cart.OrderAddresses.Cast<OrderAddress>()
				.FirstOrDefault(address => address.ObjectState != MetaObjectState.Deleted && string.Equals(address.Name, name, StringComparison.Ordinal));
		}

		/// <summary>
		/// Adds the entry to the cart, in its first shipment, and saves it. An entry already in the cart gets the
		/// quantity added to its line, or, with <paramref name="fixedQuantity"/>, takes the quantity in place of its
		/// own. The entry is taken out of the carts of <paramref name="helpersToRemove"/>, which are saved too.
		/// </summary>
		/// <param name="entry">The catalog entry.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="fixedQuantity">Whether the quantity replaces that of a line already there.</param>
		/// <param name="helpersToRemove">The carts to take the entry out of.</param>
		/// <returns>The entry's line item.</returns>
		public LineItem AddEntry(Entry entry, decimal quantity, bool fixedQuantity, params CartHelper[] helpersToRemove)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");

			LineItem lineItem = LineItems.FirstOrDefault(item => item.CatalogEntryId == entry.ID);
			if (lineItem == null)
			{
				OrderForm form = OrderForm;
				if (form == null)
				{
					form = (OrderForm)OrderContext.Current.OrderFormClassInfo.CreateInstance();
					form.Name = Cart.Name;
					Cart.OrderForms.Add(form);
				}

				lineItem = form.LineItems.AddNew();
				lineItem.Code = entry.ID;
				lineItem.DisplayName = StoreHelper.GetEntryDisplayName(entry);
				if (entry.ItemAttributes != null)
				{
					lineItem.MinQuantity = entry.ItemAttributes.MinQuantity;
					lineItem.MaxQuantity = entry.ItemAttributes.MaxQuantity;
					// The line is taxed by its own tax category: that of the entry's variation.
					((EPiServer.Commerce.Order.ILineItem)lineItem).TaxCategoryId = entry.ItemAttributes.TaxCategoryId;
				}
				Catalog.Objects.Price price = StoreHelper.GetSalePrice(entry, quantity, _market);
				if (price != null)
				{
					lineItem.ListPrice = price.Money.Amount;
					lineItem.PlacedPrice = price.Money.Amount;
				}
				lineItem.Quantity = quantity;
				// A new line is shipped in the form's first shipment, made with the first line: the checkout
				// rates, prices and ships the basket by its shipments.
				Cart.AddLineItem(form, lineItem);
			}
			else
			{
				lineItem.Quantity = fixedQuantity ? quantity : lineItem.Quantity + quantity;
			}

			foreach (CartHelper helper in helpersToRemove ?? new CartHelper[0])
			{
				if (helper == null)
					continue;

				foreach (LineItem item in helper.LineItems.Where(item => item.CatalogEntryId == entry.ID))
				{
					item.Delete();
				}
				helper.Cart.AcceptChanges();
			}

			Cart.AcceptChanges();
			return lineItem;
		}

		/// <summary>
		/// Clears what checkout chose for the cart: each form's billing address and payments, and each shipment's
		/// address and shipping method. The line items and shipments stay; the caller saves the cart.
		/// </summary>
		public void Reset()
		{
			foreach (OrderForm form in Cart.OrderForms)
			{
				form.BillingAddressId = null;
				foreach (Payment payment in form.Payments)
				{
					payment.Delete();
				}
				foreach (Shipment shipment in form.Shipments)
				{
					shipment.ShippingAddressId = null;
					shipment.ShippingMethodId = Guid.Empty;
					shipment.ShippingMethodName = null;
				}
			}
		}

		/// <summary>
		/// Marks the cart for deletion; the caller's save deletes it.
		/// </summary>
		public void Delete()
		{
			Cart.Delete();
		}
	}
}
