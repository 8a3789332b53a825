/*
 * Binds an order form's payments to a repeater and picks a header, either the method caption or a
 * translated notice when there is nothing to show.
 */
using System;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail
{
    public partial class PaymentInformation : ControlBase
    {
        protected Repeater Payments;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (OrderForm != null)
            {
                Payments.DataSource = OrderForm.Payments;
                Payments.DataBind();
            }
        }

        #region Properties

        public OrderForm OrderForm { get; set; }

        #endregion

        #region Protected properties

        protected string Header
        {
            get
            {
                // The no-payment notice also appears when the form has payments but no shipments.
                if (OrderForm == null || OrderForm.Shipments == null || OrderForm.Shipments.Count == 0 || OrderForm.Payments.Count == 0)
                {
                    return Translate("/Welvoria/MyProfile/OrderDetail/NoPaymentInformation");
                }
                return Translate("/Welvoria/MyProfile/OrderDetail/Method");
            }
        }
        #endregion
    }
}
