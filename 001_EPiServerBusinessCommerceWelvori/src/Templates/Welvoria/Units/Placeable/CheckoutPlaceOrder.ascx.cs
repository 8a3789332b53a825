using System;
using System.Linq;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Extensions;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Website;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// The payment options of the site language's payment methods and the place-order button of a checkout's payment
    /// step (the checkout's and the company checkout's).
    /// </summary>
    public class CheckoutPlaceOrder : ControlBase
    {
        protected OptionalPaymentMethodList PaymentMethodList;
        protected Label PlaceOrderMessage;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The payment options of the site language's methods are bound at every load, so that their controls are
            // there for the values a place-order postback brings.
            this.PaymentMethodList.DataSource = PaymentManager.GetPaymentMethods(SiteContext.Current.LanguageName).PaymentMethod;
            this.PaymentMethodList.DataBind();
        }

        /// <summary>
        /// Places the order with the chosen payment options and their payment methods; the checkout then shows only its
        /// confirmation step, with the order's number and e-mail address. A refusal shows the controller's message.
        /// </summary>
        protected void PlaceOrder_Click(object sender, EventArgs e)
        {
            var result = new CheckoutController().PlaceOrder(this.PaymentMethodList.GetPaymentOptionControls(), this.PaymentMethodList.GetCheckedPaymentMethods());
            if (!result.IsSuccess)
            {
                this.PlaceOrderMessage.Text = result.Message.ToHtmlEncoded();
                return;
            }
            // This control stands in its payment step, beside the page's other steps.
            foreach (var step in this.Parent.Parent.Controls.OfType<CheckoutControlBase>())
            {
                var confirmation = step as CheckoutConfirmationStep;
                step.Visible = confirmation != null;
                if (confirmation != null)
                {
                    confirmation.OrderNumber = result.OrderContent.OrderNumber;
                    confirmation.EmailAddress = result.OrderContent.EmailAddress;
                }
            }
        }
    }
}
