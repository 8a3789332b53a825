/*
 * Splits basket items over several deliveries. Each basket line becomes a repeater row carrying
 * quantity and product id. When a row is bound, the product drop-down in that row is set to the
 * row's product. Products, Addresses and ShippingMethods are lazily built lists for the markup,
 * each cached in a field for the life of the control. Products shares the line items that
 * PopulateData loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Website;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress
{
    public class MultipleDeliveryOptions : CheckoutControlBase
    {
        /// <summary>
        /// Lazy caches filled on first read of the matching property; null means not yet loaded.
        /// </summary>
        private IEnumerable<Address> _addresses;
        private IEnumerable<DeliveryOption> _shippingMethods;
        private IEnumerable<ProductOverview> _products;
        private IEnumerable<LineItem> _lineItems;
        protected Repeater ShipmentList;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load, postbacks included, so the repeater is rebound each time.
            PopulateData();
        }

        protected string ShoppingCartPath
        {
            get
            {
                return GetPageLinkValueFromStartPage("ShoppingBasketPage");
            }
        }

        private void PopulateData()
        {
            // Stored so Products can reuse the same basket lines instead of loading them again.
            _lineItems = GetItemsInShoppingBasket(false);
            var items = _lineItems.Select(item => new
            {
                Quantity = (int)item.Quantity,
                ProductId = item.CatalogEntryId
            });

            ShipmentList.DataSource = items;
            ShipmentList.DataBind();
        }

        protected void ShipmentList_OnItemDataBound(Object Sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows have no data item, so only item and alternating
            // rows are handled.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                var selectProduct = e.Item.FindControl("ProductList") as DropDownList;

                // Selects the drop-down entry whose value equals this row's product id, which
                // matches the Code values that Products supplies.
                selectProduct.SelectedValue = DataBinder.Eval(e.Item.DataItem, "ProductId") as string;
            }
        }

        #region handling product in the shopping basket

        protected IEnumerable<ProductOverview> Products
        {
            get
            {
                if (_products == null)
                {
                    if (_lineItems == null)
                    {
                        _lineItems = GetItemsInShoppingBasket(false);
                    }

                    // Select is deferred, so each enumeration of the cached sequence builds new
                    // ProductOverview objects from the cached line items.
                    _products = _lineItems.Select(item => new ProductOverview
                                {
                                    Code = item.CatalogEntryId,
                                    Name = item.GetDisplayNameOfCurrentLanguage(100)
                                });
                }

                return _products;
            }
        }

        #endregion

        #region handling addresses

        protected IEnumerable<Address> Addresses
        {
            get
            {
                if (_addresses == null)
                {
                    var customer = CustomerContext.Current.CurrentContact;
                    // A contact with no address collection gets an empty list instead of null.
                    if (customer.ContactAddresses != null)
                    {
                        // Each contact address is wrapped in an Address, with CountryName resolved
                        // from its country code.
                        _addresses = customer.ContactAddresses.Select(contact => new Address(contact)
                                                                    {
                                                                        CountryName = GetCountryName(contact.CountryCode)
                                                                    });
                    }
                    else
                    {
                        _addresses = new List<Objects.Address>();
                    }
                }

                return _addresses;
            }
        }

        #endregion

        #region handling shipping methods

        /// <summary>
        /// Gets the available shipping mathods.
        /// </summary>
        /// <value>The shipping methods.</value>
        protected IEnumerable<DeliveryOption> ShippingMethods
        {
            get
            {
                if (_shippingMethods == null)
                {
                    ShippingMethodDto shippingMethodDto =
                        ShippingManager.GetShippingMethods(CurrentPage.LanguageID,
                                                                         true);
                    if (shippingMethodDto != null && shippingMethodDto.ShippingMethod != null)
                    {
                        // Keeps only methods whose currency can be converted to the site's current
                        // currency, and maps each to its id and display name.
                        _shippingMethods = shippingMethodDto.ShippingMethod.Where(method => CurrencyFormatter.CanBeConverted((Currency)method.Currency, SiteContext.Current.Currency)
                                        ).Select(method => new DeliveryOption
                                                {
                                                    Id = method.ShippingMethodId,
                                                    Name = method.DisplayName
                                                });
                    }
                    else
                    {
                        // Empty when the lookup returns no data or no method table.
                        _shippingMethods = new List<DeliveryOption>();
                    }


                }
                return _shippingMethods;
            }
        }

        #endregion       
    }
}
