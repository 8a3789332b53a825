/*
 * Renders a side-by-side comparison of the products kept in the compare cookie, grouped by meta
 * class, with one tab per group. The current group comes from the "mc" query string through
 * ProductHelper, and that name drives loading both the MetaClass and the products. Page_Load binds
 * every repeater when both are present and otherwise shows the empty panel. Item created handlers
 * build the group tabs and each product's quantity, basket and wishlist controls. The remove and
 * clear handlers change the cookie and then redirect to the same URL, so the page is rebuilt from
 * the new cookie. OnInit sets the catalog metadata language before any of this loads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.MetaDataPlus.Configurator;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce.Catalog;
using System.Globalization;
using System.Text;
using System.Threading;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class WineCompareModule : ControlBase
    {
        /// <summary>
        /// Row CSS classes; the equal-value and bottom class names start with a space so they can
        /// be appended after another class.
        /// </summary>
        private const string EVEN_ROW_CLASS_NAME = "enoComparePropertyRow";
        private const string EQUAL_VALUE_CLASS_NAME = " enoCompareSameProperty";
        private const string BOTTOM_ROW_CLASS_NAME = " enoCompareBottom";
        private const string PRODUCT_QUANTITY_CONTROL_ID = "ProductQuantity";
        private const string ADD_TO_BASKET_HYPERLINK_ID = "AddToBasket";
        private const string ADD_TO_WISHLIST_HYPERLINK_ID = "AddToWishList";
        private const string COMPARE_GROUP_CONTROL_ID = "CompareGroup";
        private const string LABEL_COMPARE_GROUP_CONTROL_ID = "labelCompareGroup";
        private const string HYPER_LINK_CLASS_NAME = "enoCompareNoActive";
        private const string TAB_SEPARATOR_CLASS_NAME = "enoCompareTabEx";
        private const string LABEL_CLASS_NAME = "enoCompareActive";
        private const string LIST_COMPARE_GROUP_CONTROL_ID = "liCompareGroup";
        private const string BUTTON_ENABLED_CLASS = "enoLargeButton";
        private const string BUTTON_DISABLED_CLASS = "enoLargeButtonDisable";
        private const string CHANGE_TAB_SCRIPT = "javascript:CSCompareProducts.OpenCompareView('{0}');";
        private const string CLASS_ATTRIBUTE = "class";
        /// <summary>
        /// Product descriptions are shortened to this many characters before they are HTML-encoded.
        /// </summary>
        public const int MAX_DESCRIPTION_CHAR = 200;
        private string _currentMetaClassName;
        private Entry[] _productsToCompare;

        private ProductHelper _productHelper = new ProductHelper();
        private RatingHelper _ratingHelper = new RatingHelper();
        private IStoreHelper _storeHelper = new DefaultStoreHelper();
        private MetaClass _currentMetaClass;

        protected Panel EmptyPanel;
        protected Panel CompareProductsPanel;
        protected Repeater CompareGroupsRepeater;
        protected Repeater RepeaterProductImage;
        protected Repeater RepeaterProductSummary;
        protected Repeater RepeaterProductPrice;
        protected Repeater RepeaterProductDescription;
        protected Repeater RepeaterProductQuantity;
        protected Repeater RepeaterProductDetail;
        protected LinkButton ClearCompareButton;

        public string CurrentMetaClassName
        {
            get
            {
                // Recomputed on every read: the previous value, the "mc" query string and the two
                // compare helpers are passed to ProductHelper, and its result replaces the field.
                _currentMetaClassName = _productHelper.GetMetaClassName(_currentMetaClassName, Request.QueryString["mc"], CommonHelper.GetCompareProducts, CommonHelper.GetCompareMetaClasses);
                return _currentMetaClassName;
            }
        }

        public MetaClass CurrentMetaClass
        {
            get
            {
                if (_currentMetaClass == null)
                {
                    // If the load throws, the field stays null, so callers get null and the load
                    // is tried again on the next read.
                    try
                    {
                        _currentMetaClass = MetaClass.Load(CatalogContext.MetaDataContext, CurrentMetaClassName);
                    }
                    catch
                    {
                    }
                }
                return _currentMetaClass;
            }
        }

        public Entry[] ProductsToCompare
        {
            get
            {
                // Loaded at most once per control instance, and only when a group name exists;
                // otherwise it stays null.
                if (_productsToCompare == null && !string.IsNullOrEmpty(CurrentMetaClassName))
                {
                    _productsToCompare = CommonHelper.GetCompareProducts(CurrentMetaClassName).Entry;
                }

                return _productsToCompare;
            }
        }

        protected string GetRate(string entryID)
        {
            return _ratingHelper.GetRoundedRating(entryID);
        }
        public void removeButton_Command(object sender, CommandEventArgs e)
        {
            // CommandArgument is expected as two values joined by ';', for example "A;B", which
            // are passed to RemoveProductFromCookie; any other part count removes nothing.
            string[] param = ((string)e.CommandArgument).Split(new char[] { ';' });
            if (param.Length == 2)
            {
                CommonHelper.RemoveProductFromCookie(param[0], param[1]);
            }
            // Reloads the same URL so the grid is rebuilt from the updated cookie.
            Response.Redirect(Request.RawUrl);
        }
        protected void ClearCompareButton_Click(object sender, EventArgs e)
        {
            CommonHelper.ClearCompareCookie();
            Response.Redirect(Request.RawUrl);
        }

        public string PagePath
        {
            get
            {
                UrlBuilder pathUrl = new UrlBuilder(CurrentPage.LinkURL);
                // Turns the page's internal LinkURL into its external form through the URL rewrite
                // provider.
                Global.UrlRewriteProvider.ConvertToExternal(pathUrl, CurrentPage.PageLink, Encoding.UTF8);
                return pathUrl.ToString();
            }
        }

        protected string CartServicePath
        {
            get
            {
                return EPiServer.UriSupport.ResolveUrlBySettings("~/Services/CartService.svc/");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The grid needs both a group name and a product array; a missing one shows the empty
            // panel instead.
            if (!string.IsNullOrEmpty(CurrentMetaClassName) && ProductsToCompare != null)
            {
                BindData();
                CompareProductsPanel.Visible = true;
                EmptyPanel.Visible = false;
            }
            else
            {
                CompareProductsPanel.Visible = false;
                EmptyPanel.Visible = true;
            }
        }

        void BindData()
        {
            Entry[] products = ProductsToCompare;

            // The tabs list every compare group, while the product repeaters below each get the
            // same array, so they list products in the same order.
            CompareGroupsRepeater.DataSource = CommonHelper.GetCompareMetaClasses();
            CompareGroupsRepeater.DataBind();

            RepeaterProductSummary.DataSource = products;
            RepeaterProductSummary.DataBind();

            RepeaterProductImage.DataSource = products;
            RepeaterProductImage.DataBind();

            RepeaterProductPrice.DataSource = products;
            RepeaterProductPrice.DataBind();

            RepeaterProductDescription.DataSource = products;
            RepeaterProductDescription.DataBind();

            RepeaterProductQuantity.DataSource = products;
            RepeaterProductQuantity.DataBind();

            // Feature rows for the current group; GetRowClassName later casts this DataSource to
            // Collection<CompareFeature>.
            RepeaterProductDetail.DataSource = _productHelper.GetCompareFeatureList(CurrentMetaClass, ProductsToCompare);
            RepeaterProductDetail.DataBind();
        }

        protected override void OnInit(EventArgs e)
        {
            // Runs before the repeaters bind, so metadata loaded later in the request uses the
            // thread's culture when the context is not set to follow the UI culture.
            if (!CatalogContext.MetaDataContext.UseCurrentUICulture)
            {
                CatalogContext.MetaDataContext.Language = Thread.CurrentThread.CurrentCulture.Name;
            }

            // Makes sure the repeaters exist before their ItemCreated handlers are attached.
            EnsureChildControls();

            CompareGroupsRepeater.ItemCreated += new RepeaterItemEventHandler(CompareGroupsRepeater_ItemCreated);
            RepeaterProductQuantity.ItemCreated += new RepeaterItemEventHandler(RepeaterProductQuantity_ItemCreated);

            base.OnInit(e);
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The add-to-basket links' script, which reads their data attributes (see RepeaterProductQuantity_ItemCreated).
			Page.RegisterClientScriptFile("jquery.addToCartUtil.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addToCartUtil.js"));
			Page.RegisterClientScriptFile("jquery.addtowishlist.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addtowishlist.js"));
		}

        void RepeaterProductQuantity_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for items not created by data binding, and footers or headers carry
            // no Entry, so those items are left alone.
            Entry entry = e.Item.DataItem as Entry;
            if (entry == null)
            {
                return;
            }

            DropDownList ddlQuantity = e.Item.FindControl(PRODUCT_QUANTITY_CONTROL_ID) as DropDownList;
            HyperLink hlAddToBasket = e.Item.FindControl(ADD_TO_BASKET_HYPERLINK_ID) as HyperLink;
            HyperLink hlAddToWishList = e.Item.FindControl(ADD_TO_WISHLIST_HYPERLINK_ID) as HyperLink;
            // Allowed quantities are worked out against the default cart.
            List<int> quantities = _productHelper.GetQuantities(entry, new CartHelper(Cart.DefaultName)).ToList();
            // With no allowed quantity, the dropdown is disabled and the basket link's
            // enoLargeButton class is swapped for enoLargeButtonDisable.
            if (quantities != null && quantities.Count > 0)
            {
                ddlQuantity.DataSource = quantities;
                ddlQuantity.DataBind();
                ddlQuantity.SelectedIndex = 0;
            }
            else
            {
                ddlQuantity.Enabled = false;
                hlAddToBasket.CssClass = hlAddToBasket.CssClass.Replace(BUTTON_ENABLED_CLASS, BUTTON_DISABLED_CLASS);
            }

            // A sale price of zero for one unit hides the basket and wishlist links and disables
            // the dropdown, even when quantities were found.
            if (_storeHelper.GetSalePrice(entry, 1).Money.Amount == 0)
            {
                ddlQuantity.Enabled = false;
                hlAddToBasket.Visible = false;
                hlAddToWishList.Visible = false;
            }

			// The data attributes are added even when the link is hidden.
			hlAddToBasket.Attributes.Add("style", "cursor: pointer;");
			hlAddToBasket.Attributes.Add("data-code", entry.ID);
			hlAddToBasket.Attributes.Add("data-name", Server.HtmlEncode(StoreHelper.GetEntryDisplayName(entry)));
            hlAddToBasket.Attributes.Add("data-image", entry.GetThumbnailImageLink());
			hlAddToBasket.Attributes.Add("data-productpagelink", UriSupport.ResolveUrlBySettings(StoreHelper.GetEntryUrl(entry)));
        }

        void CompareGroupsRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Each tab's data item is a meta class name.
            string metaClassName = e.Item.DataItem as string;

            if (string.IsNullOrEmpty(metaClassName))
            {
                return;
            }

            HyperLink hlCompareGroup = e.Item.FindControl(COMPARE_GROUP_CONTROL_ID) as HyperLink;
            Label labelCompareGroup = e.Item.FindControl(LABEL_COMPARE_GROUP_CONTROL_ID) as Label;
            HtmlGenericControl liCompareGroup = e.Item.FindControl(LIST_COMPARE_GROUP_CONTROL_ID) as HtmlGenericControl;
            MetaClass metaClass = MetaClass.Load(CatalogContext.MetaDataContext, metaClassName);
            // Falls back to the raw name when the meta class does not load.
            string metaClassFriendlyName = metaClass != null ? metaClass.FriendlyName : metaClassName;

            // A case-insensitive match marks the current group, which is shown as a plain label;
            // every other group is shown as a link.
            if (string.Compare(metaClassName, CurrentMetaClassName, true) == 0)
            {
                labelCompareGroup.Visible = true;
                labelCompareGroup.Text = metaClassFriendlyName;
                hlCompareGroup.Visible = false;
                liCompareGroup.Attributes.Add(CLASS_ATTRIBUTE, LABEL_CLASS_NAME);
            }
            else
            {
                labelCompareGroup.Visible = false;
                hlCompareGroup.Visible = true;
                hlCompareGroup.Text = metaClassFriendlyName;
                liCompareGroup.Attributes.Add(CLASS_ATTRIBUTE, HYPER_LINK_CLASS_NAME);
            }

            if (e.Item.ItemIndex > 0)
            {
                // Appends the separator class to tabs after the first; for example, a second,
                // inactive tab ends with "enoCompareNoActive enoCompareTabEx".
                liCompareGroup.Attributes.Add(CLASS_ATTRIBUTE, string.Format(CultureInfo.InvariantCulture, "{0} {1}", liCompareGroup.Attributes[CLASS_ATTRIBUTE], TAB_SEPARATOR_CLASS_NAME));
            }

            if (!string.IsNullOrEmpty(metaClassName) && hlCompareGroup != null && hlCompareGroup.Visible)
            {
                // Inactive tabs navigate by calling CSCompareProducts.OpenCompareView with the
                // group name.
                hlCompareGroup.NavigateUrl = string.Format(CHANGE_TAB_SCRIPT, metaClassName);
            }
        }

        /// <summary>
        /// Builds the row's class from its index and data; for example, with 3 rows, index 2 with
        /// equal values gives "enoComparePropertyRow enoCompareSameProperty enoCompareBottom".
        /// </summary>
        public string GetRowClassName(object dataItem, int itemIndex)
        {
            StringBuilder classText = new StringBuilder();
            classText.Append(itemIndex % 2 == 0 ? EVEN_ROW_CLASS_NAME : string.Empty);
            classText.Append(((CompareFeature)dataItem).EqualValues ? EQUAL_VALUE_CLASS_NAME : string.Empty);
            classText.Append(itemIndex == ((Collection<CompareFeature>)RepeaterProductDetail.DataSource).Count - 1 ? BOTTOM_ROW_CLASS_NAME : string.Empty);

            return classText.ToString();
        }

        /// <summary>
        /// Shortens the description to MAX_DESCRIPTION_CHAR characters, then HTML-encodes it.
        /// </summary>
        public string GetProductDescription(Entry entry)
        {
            return Server.HtmlEncode(_productHelper.GetProductDescription(entry, MAX_DESCRIPTION_CHAR));
        }
    }
}
