/*
 * Checkout option for paying with a gift card. PreProcess reads the card number and security code
 * from the text boxes and finds the matching GiftCard entity the same way the gateway does. It
 * sets the payment amount to the smaller of the card balance and the cart's order form total, or 0
 * when no card matches; the gateway later checks and charges the card. ValidateData only runs this
 * control's validators, and PostProcess does nothing.
 */
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.BaseControls;
using Mediachase.Commerce.Website.Helpers;
using System;
using EPiServer.BaseLibrary;
using Mediachase.BusinessFoundation.Data.Business;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog;
using System.Linq;
using Mediachase.BusinessFoundation.Data;

namespace EPiServer.Business.Commerce.Welvoria.GiftCard
{
    public partial class PaymentMethod : BaseStoreUserControl, IPaymentOption
    {
        /// <summary>
        /// Filled on first use by the CartHelper property and reused for the control's lifetime.
        /// </summary>
        private CartHelper _cartHelper;

        protected CartHelper CartHelper
        {
            get
            {
                if (_cartHelper == null)
                {
                    // Default cart of the current user in the current market.
                    _cartHelper = new CartHelper(Cart.DefaultName, SecurityContext.Current.CurrentUserId, new MarketStorage().GetCurrentMarket());
                }
            
                return _cartHelper;
            }
        }
         
        #region IPaymentOption Members

        public bool ValidateData()
        {           
            Page.Validate(ID);

            return Page.IsValid; 
        }

        public Payment PreProcess(OrderForm form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            // Amount starts at 0, so an unknown card yields a zero-amount payment that the gateway
            // rejects when it finds no card.
            GiftCardPayment payment = new GiftCardPayment();
            payment.BillingAddressId = form.BillingAddressId;
            payment.GiftCardNumber = this.CardNumber.Text.Trim();
            payment.GiftCardSecurityCode = this.CardCSC.Text.Trim();
            payment.Amount = 0;         

            var gcType = "GiftCard";
            FilterElement[] fCol = new FilterElement[] { FilterElement.Empty };
            SortingElement[] srt = new SortingElement[] { SortingElement.Empty };
            // Lists every GiftCard entity and filters in memory on the trimmed inputs, the same
            // values stored on the payment.
            EntityObject[] arrResult = BusinessManager.List(gcType, fCol, srt);
            var cardQuery = from e in arrResult
                            where e.Properties["GiftCardNumber"].Value.ToString() == this.CardNumber.Text.Trim()
                            && e.Properties["GiftCardSecurityCode"].Value.ToString() == this.CardCSC.Text.Trim()
                            select e;
            var card = cardQuery.FirstOrDefault();
            if (card != null)
            {
                decimal cardAmount = (decimal)card.Properties["Amount"].Value;
                // Uses the cart helper's order form total, not the form argument. Example: total
                // 80 and balance 50 give 50; total 30 and balance 50 give 30. No currency
                // conversion happens here.
                payment.Amount = this.CartHelper.OrderForm.Total >= cardAmount ?  cardAmount: this.CartHelper.OrderForm.Total;
            }
            

            return payment;
        }

        public bool PostProcess(OrderForm orderForm)
        {
            // No actions to complete
            return true;
        }

        #endregion
    }
}
