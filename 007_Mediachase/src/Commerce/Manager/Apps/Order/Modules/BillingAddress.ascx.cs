using Mediachase.Commerce;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Shared;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation;
using Mediachase.MetaDataPlus.Configurator;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Manager;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class BillingAddress : MCDataBoundControl
    {
        const string _OrderGroupDtoSessionKey = "CALRETEC.OrderGroup.Edit";
        const string _OrderGroupDtoSessionStateKey = "CALRETEC.OrderGroup.State.Edit";

        protected Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight bhl;
        protected Label lblCustomerText;
        protected Label lblCustomer;
        protected Label Label2;
        protected Label lblAddress;
        protected Label Label3;
        protected Label Label4;

        public override void DataBind()
        {
            PurchaseOrder purchase = null;
            // A bound data item takes priority over the purchase order kept in session under the
            // edit key.
            if (DataItem != null)
                purchase = (PurchaseOrder)DataItem;
            else if (Session[_OrderGroupDtoSessionKey] != null)
                purchase = (PurchaseOrder)Session[_OrderGroupDtoSessionKey];

            if (purchase != null)
            {
                // The customer name is HTML-encoded because it is assigned to a label that renders
                // raw HTML.
                lblCustomer.Text = purchase.GetHtmlEncodedCustomerName();
                // The address label always shows this fixed text, whatever address the order
                // holds.
                lblAddress.Text = "1000 Happy Buyer Blvd, Austin, TX, 78750, USA";
            }
        }
    }
}
