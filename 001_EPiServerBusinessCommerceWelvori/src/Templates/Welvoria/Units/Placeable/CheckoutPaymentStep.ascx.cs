/*
 * Shows the cart's line items on the payment step. OnInit hooks the item-created handler and loads
 * the payment methods for the site language. OnLoad applies any coupon code, then binds the cart,
 * asking for validation only on a first load. When validation is requested, the
 * RunCartValidateWorkflow override runs the CartValidate workflow, deletes the cart if validation
 * emptied it, and accepts the changes.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Core;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Website;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    [FriendlyName("Checkout Payment Step control")]
    public class CheckoutPaymentStep : CheckoutControlBase
    {
        private PromotionHelper _promotionHelper = new PromotionHelper();

        private PaymentMethodDto _paymentMethodDto;

        protected ListView BasketItemList;
        protected Label SubTotalCostString;
        protected Label ShippingCostString;
        protected Label OrderDiscountString;
        protected Label TotalCostString;
        protected HiddenField TotalCost;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // The handler is hooked in OnInit so it is in place before the DataBind in OnLoad
            // creates the items.
            this.BasketItemList.ItemCreated += new EventHandler<ListViewItemEventArgs>(BasketItemList_ItemCreated);

            if (this._paymentMethodDto == null)
            {
                this._paymentMethodDto = PaymentManager.GetPaymentMethods(SiteContext.Current.LanguageName);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // This runs before the cart is bound, so the bound items see any coupon it applied.
            this._promotionHelper.ApplyCouponCode();
            // The flag is true on a first load and false on postbacks, so the validating workflow
            // and its save run once per visit to the step, not on every postback.
            this.BindShoppingCart(!this.IsPostBack);
        }

        private void BasketItemList_ItemCreated(object sender, ListViewItemEventArgs e)
        {
            // Header, separator and empty-data items are skipped. ItemCreated also fires when
            // items are rebuilt from view state on postback, and then DataItem is null, hence the
            // null check.
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                ListViewDataItem dataItem = e.Item as ListViewDataItem;
                if (dataItem != null && dataItem.DataItem != null)
                {
                    EntryQuantityControl quantity = e.Item.FindControl("Quantity") as EntryQuantityControl;
                    if (quantity != null)
                    {
                        // A direct cast, so the data source must hold LineItem objects or binding
                        // throws.
                        LineItem item = (LineItem)dataItem.DataItem;
                        quantity.Quantity = item.Quantity;
                        quantity.DataBind();
                    }
                }
            }
        }

        private void BindShoppingCart(bool isValidate)
        {
            BasketItemList.DataSource = GetItemsInShoppingBasket(isValidate);
            BasketItemList.DataBind();
        }

        protected override void RunCartValidateWorkflow(bool isValidate)
        {
            // Validate runs even when isValidate is false; only the workflow and the save depend
            // on the flag.
            CartHelper.Validate();
            if (!CartHelper.IsEmpty)
            {
                if (isValidate)
                {
                    // Validate Cart and save changes
                    CartHelper.Cart.ProviderId = "FrontEnd";
                    // The ProviderId is set first so the workflow runs with it.
                    CartHelper.RunWorkflow("CartValidate");

                    // Delete basket from database if all items was deleted during the validation process
                    if (CartHelper.IsEmpty)
                    {
                        CartHelper.Delete();
                    }
                    // This runs whether or not the cart was deleted just above.
                    CartHelper.Cart.AcceptChanges();
                }
            }
        }

        protected string GetLineItemDisplayName(LineItem item)
        {
            // The name is HTML-encoded before it reaches the markup.
            return item.GetDisplayNameOfCurrentLanguage(100).ToHtmlEncoded();
        }

        protected bool IsExistDiscount(LineItem currentLineItem)
        {
            // The comparison is strictly greater, so a zero discount gives false. The zero is
            // built in BillingCurrency so both sides share a currency.
            return GetItemDiscount(currentLineItem) > new Money(0.00m, BillingCurrency);
        }
    }
}
