using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using System.Globalization;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages
{
    public partial class ShoppingBasket : PageBase<ShoppingBasketPage>
    {
        #region Constant
        private const string OpenSpanTag = "<span class=\"enoNumberItemBasket\">";
        private const string CloseSpanTag = "</span>";
        #endregion

        #region Member variables
        private CartHelper _cartHelper;
        private decimal _totalItems;
        #endregion

        #region Properties
        protected CartHelper CartHelper
        {
            get
            {
                if (_cartHelper == null)
                {
                    // Built once per request on first use, for the default cart of the current
                    // user in the current market.
                    _cartHelper = new CartHelper(Cart.DefaultName, SecurityContext.Current.CurrentUserId, new MarketStorage().GetCurrentMarket());
                }

                return _cartHelper;
            }
        }

        protected string BasketHeaderText
        {
            get
            {
                // The translated header text gets the span open tag as {0}, the item count as {1}
                // and the close tag as {2}, so the count is wrapped in the enoNumberItemBasket
                // span.
                return string.Format(CultureInfo.CurrentCulture, this.Translate("/Welvoria/ShoppingBasket/Labels/HeaderText"),
                                     OpenSpanTag, _totalItems == 0 ? _totalItems.ToString() : _totalItems.ToString("#"), CloseSpanTag);
            }
        }

        protected string CheckoutPageLink
        {
            get { return PageHelper.GetPageLinkValueFromStartPage("CheckoutPage"); }
        }
        #endregion

        #region Event handlers

        protected override void OnInit(EventArgs e)
        {
            // Runs before base.OnInit so the tooltips and the button client ids passed to the
            // header panel are set early in the page life cycle.
            DefaultSettings();
            UpdateBasket.Click += UpdateBasket_Click;
            GotoCheckout.Click += GotoCheckoutPage_Click;
            ItemListControl.UpdateControl += ItemListControl_UpdateControl;
            PromotionControl.UpdateControl += PromotionControl_UpdateControl;
            YouMayAlsoLikeControl.UpdateControl += YouMayAlsoLikeControl_UpdateControl;
            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Counted in PreRender, after every click and update handler has run, so the header
            // shows the basket as it stands after this postback.
            _totalItems = CartHelper.GetTotalItemCount();
            // A zero count is written with plain ToString because the "#" format drops a zero to
            // an empty string; e.g. 3 gives "3", 0 gives "0".
            HeaderPanel.TotalItem = _totalItems == 0 ? _totalItems.ToString() : _totalItems.ToString("#");
            // Update and checkout buttons are hidden when the basket is empty.
            UpdateBasket.Visible = _totalItems > 0;
            GotoCheckout.Visible = _totalItems > 0;
            base.OnPreRender(e);
        }

        /// <summary>
        /// Handles the Click event of the UpdateBasket control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void UpdateBasket_Click(object sender, EventArgs e)
        {
            // Validation runs first; if it fails, neither the promotion code nor the basket is
            // touched.
            Page.Validate();
            if (!Page.IsValid)
                return;

            // The promotion code is applied before the basket is updated.
            PromotionControl.ApplyPromotionCode();
            ItemListControl.UpdateShoppingBasket();
        }

        /// <summary>
        /// Item list update control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemListControl_UpdateControl(object sender, EventArgs e)
        {
            // When the item list changes, the promotion is applied again and cross-sell data
            // refreshed before the list is updated with false.
            PromotionControl.ApplyPromotionCode();
            YouMayAlsoLikeControl.UpdateCrossSellData();
            ItemListControl.UpdateShoppingBasket(false);
        }

        /// <summary>
        /// Promotion code update control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PromotionControl_UpdateControl(object sender, EventArgs e)
        {
            // Here the basket update runs first and the cross-sell data is refreshed afterwards.
            ItemListControl.UpdateShoppingBasket();
            YouMayAlsoLikeControl.UpdateCrossSellData();
        }

        /// <summary>
        /// Handles the UpdateControl event of the YouMayAlsoLikeControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void YouMayAlsoLikeControl_UpdateControl(object sender, EventArgs e)
        {
            // A change from the suggestions applies the promotion again before the item list is
            // updated with false.
            PromotionControl.ApplyPromotionCode();
            ItemListControl.UpdateShoppingBasket(false);
        }

        /// <summary>
        /// Sets the button tooltips and passes the button client ids to the header panel.
        /// </summary>
        private void DefaultSettings()
        {
            UpdateBasket.ToolTip = this.Translate("/Welvoria/ShoppingBasket/Labels/UpdateBasket");
            GotoCheckout.ToolTip = this.Translate("/Welvoria/ShoppingBasket/Labels/GotoCheckout");

            HeaderPanel.GotoCheckoutId = GotoCheckout.ClientID;
            HeaderPanel.UpdateBasketId = UpdateBasket.ClientID;
        }

        /// <summary>
        /// Gotoes the checkout page_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void GotoCheckoutPage_Click(object sender, EventArgs e)
        {
            // Redirects only when validation passes; otherwise the shopper stays on the basket
            // page.
            Page.Validate();
            if (Page.IsValid)
            {
                Response.Redirect(CheckoutPageLink);
            }
        }
        #endregion
    }
}
