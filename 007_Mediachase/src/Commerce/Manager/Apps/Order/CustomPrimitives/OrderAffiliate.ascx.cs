/*
 * Shows an affiliate drop-down in an order's meta form and enables it only while the order may be
 * edited. LoadControlValues keeps the passed order group, SaveControlValues writes nothing, and
 * OnPreRender sets the list's enabled state through IsEditMode.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer.Security;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
    public class OrderAffiliate : UserControl, IFormDocumentControl 
    {
        protected Label Label6;
        protected DropDownList AffiliateList;

        #region Properties

        /// <summary>
        /// Read from the request items first, then from the "id" query string; zero marks an order
        /// not yet saved. The cast requires a boxed int.
        /// </summary>
        protected int OrderGroupId
        {
            get
            {
                object obj = HttpContext.Current.Items["OrderGroupId"];
                if (obj == null)
                    obj = ManagementHelper.GetIntFromQueryString("id");
                return (int)obj;
            }
        }

        #endregion

        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
        }


        protected override void OnPreRender(EventArgs e)
        {
            AffiliateList.Enabled = IsEditMode();

            base.OnPreRender(e);
        }


        #endregion

        #region IFormDocumentControl Members

        public void LoadControlValues(object Sender)
        {
            if (Sender != null)
            {
                _order = (OrderGroup)Sender;
            }
        }

        public void SaveControlValues(object Sender)
        {
        }

        #endregion

        private bool IsEditMode()
        {
            bool retVal = false;
            Guid? recent;
            // A new order (id zero) is always editable; otherwise the helper decides whether the
            // purchase order is in edit mode, and the contact it returns through the out value is
            // not consulted here.
            if (OrderGroupId == 0 || OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out recent))
                retVal = true;
            return retVal;
        }

        private OrderGroup _order;
    }
}
