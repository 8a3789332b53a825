using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// Basket box for entering a promotion code. The code is kept in the marketing context and a
    /// per-user coupon cookie, and an error is raised when no order-form or line-item discount,
    /// nor any promotion of the form, carries it.
    /// </summary>
    public class BasketPromotion : ShoppingBasketControlBase
    {
        /// <summary>
        /// Delegate for Update control handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The Event args.</param>
        public delegate void UpdateControlHandler(object sender, EventArgs e);

        /// <summary>
        /// Occurs when [update control].
        /// </summary>
        public event UpdateControlHandler UpdateControl;

        private string _promotionWarning;
        private string _promotionDefaultText;

        protected TextBox PromotionCode;
        protected LinkButton ApplyPromotionButton;
        protected Literal PromotionMessage;

        /// <summary>
        /// Applies the promotion code.
        /// </summary>
        public void ApplyPromotionCode()
        {
            // Clears the error look from the last request first, so a code that now matches shows
            // no stale warning.
            PromotionCode.CssClass = PromotionCode.CssClass.Replace("enoInputNotCorrect", string.Empty);
            PromotionMessage.Visible = false;
            PromotionMessage.Text = string.Empty;

            if (!IsValidPromotionCode())
            {
                return;
            }

            // The basket's promotions are worked out with the code entered, as its discount step works them out.
            EPiServer.Commerce.Marketing.CartPromotionEvaluator.Evaluate(CartHelper.Cart);

            // Order-level discounts are searched first. Line-item discounts are searched only when
            // none of them carries the code.
            var discounts = FindPromotionDiscounts(PromotionCode.Text, CartHelper.OrderForm.Discounts);

            if (discounts.Count() == 0)
            {
                LineItem[] items = CartHelper.OrderForm.LineItems.ToArray();
                discounts = items.SelectMany(x => FindPromotionDiscounts(PromotionCode.Text, x.Discounts));
            }

            // Raising the warning through ErrorManager makes Instance_Error style the box, because
            // the message equals _promotionWarning. The promotions of the form carry the code too.
            if (discounts.Count() == 0 && !OrderGroupCouponManager.GetActiveCouponCodes(CartHelper.Cart).Contains(PromotionCode.Text, StringComparer.OrdinalIgnoreCase))
            {
                ErrorManager.GenerateError(_promotionWarning);
            }
        }

        /// <summary>
        /// DefaultSettings must run before base.OnInit so the texts and handlers are in place
        /// before the page restores posted values.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            DefaultSettings();

            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            //Add condition to display component.
            Visible = CartHelper.LineItems.Count() > 0;

            // Runs on every render, not only on a click, so the warning matches the basket as it
            // stands after any other control's change.
            ApplyPromotionCode();
            base.OnPreRender(e);
        }

        /// <summary>
        /// Handles the Click event of the ApplyPromotionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void ApplyPromotionButton_Click(object sender, EventArgs e)
        {
            // Saves the code to the context and cookie before listeners such as the basket
            // recalculate with it.
            IsValidPromotionCode();
            if (UpdateControl != null)
            {
                UpdateControl(sender, e);
            }
        }

        /// <summary>
        /// Handles the Error event of the Instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Mediachase.Commerce.Website.ErrorEventArgs"/> instance containing the event data.</param>
        protected void Instance_Error(object sender, ErrorEventArgs e)
        {
            // ErrorManager is shared, so this handler also gets errors raised elsewhere. Only the
            // invalid-code warning is shown here.
            if(string.IsNullOrEmpty(e.Message))
            {
                return;
            }

            if (!e.Message.Equals(_promotionWarning, StringComparison.CurrentCulture))
            {
                return;
            }

            // The class is added only once, so repeated errors do not append it again.
            if (PromotionCode.CssClass.IndexOf("enoInputNotCorrect") == -1)
            {
                PromotionCode.CssClass += " enoInputNotCorrect";
            }

            PromotionMessage.Visible = true;
            PromotionMessage.Text = e.Message;
        }

        /// <summary>
        /// Defaults the settings.
        /// </summary>
        private void DefaultSettings()
        {
            //Setup values
            _promotionWarning = Translate("/Welvoria/ShoppingBasket/InvalidPromotionCode");
            // The placeholder text is kept so IsValidPromotionCode can treat an untouched box as
            // empty.
            _promotionDefaultText = Translate("/Welvoria/ShoppingBasket/Labels/EnterCode");

            //Setup enter text default
            PromotionCode.Text = _promotionDefaultText;

            //Setup apply button text
            string applyText = Translate("/Welvoria/ShoppingBasket/Labels/ApplyButton");
            ApplyPromotionButton.Text = applyText;
            ApplyPromotionButton.ToolTip = applyText;

            PromotionCode.CssClass = PromotionCode.CssClass.Replace("enoInputNotCorrect", string.Empty);

            //Set Error label hidden
            PromotionMessage.Visible = false;
            PromotionMessage.Text = string.Empty;

            //Set Action
            ErrorManager.Instance.Error += new ErrorEventHandler(this.Instance_Error);
            ApplyPromotionButton.Click += new EventHandler(ApplyPromotionButton_Click);
        }

        /// <summary>
        /// Removes the promotion code.
        /// </summary>
        private void RemovePromotionCode()
        {
            //Setup Profile for PromotionCode 
            string key = SecurityContext.Current.GetCurrentUserComplexKey(MarketingContext.ContextConstants.Coupons);

            //Remove cookie for coupons. 
            if (!string.IsNullOrEmpty(key))
            {
                // An empty key means there is no coupon cookie to remove.
                CookieHelper.Remove(key);
            }
        }

        /// <summary>
        /// Determines whether is valid promotion code.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is valid promotion code; otherwise, <c>false</c>.
        /// </returns>
        private bool IsValidPromotionCode()
        {
            // An empty box, the placeholder text or an empty basket each removes the saved coupon,
            // so no stale code stays applied.
            if (string.IsNullOrEmpty(PromotionCode.Text.Trim()))
            {
                RemovePromotionCode();
                return false;
            }

            if (PromotionCode.Text.Trim().Equals(_promotionDefaultText, StringComparison.CurrentCulture))
            {
                RemovePromotionCode();
                return false;
            }

            if (CartHelper.IsEmpty)
            {
                RemovePromotionCode();
                return false;
            }

            // Set current promotion code to marketing context
            SetMarketingContextPromotionCode(PromotionCode.Text);

            //Setup Profile for PromotionCode 
            string key = SecurityContext.Current.GetCurrentUserComplexKey(MarketingContext.ContextConstants.Coupons);

            //Setup cookie for coupons. 
            CookieHelper.Set(key, PromotionCode.Text, true);

            // True means only that the code was stored, not that it matches a discount.
            return true;
        }

        /// <summary>
        /// Sets the marketing context promotion code.
        /// </summary>
        /// <param name="promotionCode">The promotion code.</param>
        private static void SetMarketingContextPromotionCode(string promotionCode)
        {
            // The list holds only this one code, so any coupon stored earlier in the context is
            // replaced.
            var promotionCodeList = new List<string> { promotionCode };

            if(MarketingContext.Current.MarketingProfileContext.ContainsKey(MarketingContext.ContextConstants.Coupons))
            {
                MarketingContext.Current.MarketingProfileContext[MarketingContext.ContextConstants.Coupons] = promotionCodeList;
            }
            else
            {
                MarketingContext.Current.MarketingProfileContext.Add(MarketingContext.ContextConstants.Coupons, promotionCodeList);
            }
        }

        /// <summary>
        /// Finds the promotion code in the discount list.
        /// </summary>
        /// <param name="promotionCode">The promotion code.</param>
        /// <param name="discountList">The discount list.</param>
        /// <returns></returns>
        private static IEnumerable<Discount> FindPromotionDiscounts(string promotionCode, IList discountList)
        {
            // Returns at most one discount, the first whose code matches ignoring case;
            // non-Discount entries are skipped.
            var discounts = new List<Discount>();
            foreach (var item in discountList)
            {
                var myDiscount = item as Discount;
                if(myDiscount != null)
                {
                    if (myDiscount.DiscountCode.Equals(promotionCode, StringComparison.OrdinalIgnoreCase))
                    {
                        discounts.Add(myDiscount);
                        break;
                    }
                }
            }

            return discounts;
        }
    }
}
