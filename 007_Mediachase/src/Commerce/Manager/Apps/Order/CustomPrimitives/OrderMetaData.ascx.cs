/*
 * Displays an order group's meta fields through a metadata view control and wires a button that
 * opens the meta-data editor. The order group id is read from the query string on load.
 * LoadControlValues uses the passed order or fetches a payment plan or purchase order by that id,
 * and BindMetaForm binds it in the console's UI language. OnPreRender picks the purchase order or
 * payment plan command and caption from the "_v" view name.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Manager.Apps.Core.MetaData.Admin;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Extensions;
using Mediachase.Web.Console;
using Mediachase.Web.Console.Common;
using Resources;

namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
    public class OrderMetaData : System.Web.UI.UserControl, IFormDocumentControl
    {
        protected MetaDataViewControl MetaDataTab;
        protected HtmlButton btnEditMetaData;
        protected Literal litEditText;

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Stored for LoadControlValues, which fetches the order by this id when neither the
            // sender nor an earlier call supplied one.
            _orderGroupId = ManagementHelper.GetIntFromQueryString("id");
        }

        protected override void OnPreRender(EventArgs e)
        {
            CommandManager cm = CommandManager.GetCurrent(Page);
            var cp = new CommandParameters(IsPaymentPlanView() ? "cmdEditOrderMetaDataPP" : "cmdEditOrderMetaData") ;
            cp.CommandArguments = new System.Collections.Generic.Dictionary<string, string>();
            cp.CommandArguments.Add("permissions", "order:mng:edit");
            bool isPublic;
            var viewName = ManagementHelper.GetValueFromQueryString("_v", "PurchaseOrder-ObjectView");
            // The list name passed is the current view name itself; the button is disabled
            // whenever isPublic comes back false.
            string js = cm.AddCommand(string.Empty, viewName, string.Empty, cp, out isPublic);
            btnEditMetaData.Attributes.Add("onclick", "{" + js + ";return false;}");
            btnEditMetaData.Disabled = isPublic == false;
            litEditText.Text = this.IsPaymentPlanView() ? SharedStrings.Payment_Plan_Edit : SharedStrings.Purchase_Order_Edit;
            base.OnPreRender(e);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The meta-data context is assigned during init so it is in place before BindMetaForm
            // binds an order.
            this.MetaDataTab.MDContext = OrderContext.MetaDataContext;
        }

        #endregion




        #region Methods

        /// <summary>
        /// Loads the _order data.
        /// </summary>
        public void LoadControlValues(object sender)
        {
            if (sender != null)
            {
                _order = (OrderGroup)sender;
            }

            if (_order == null)
            {
                // The as-cast yields null when the fetched payment plan is not an OrderGroup, in
                // which case nothing is bound.
                if (IsPaymentPlanView())
                    _order = OrderHelper.GetPaymentPlanById(_orderGroupId) as OrderGroup;
                else
                    _order = OrderHelper.GetPurchaseOrderById(_orderGroupId);
            }
            if (_order != null)
            {
                BindMetaForm();
            }
        }

        /// <summary>
        /// Save the control values.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void SaveControlValues(object sender)
        {
        }

        /// <summary>
        /// Binds the meta form.
        /// </summary>
        private void BindMetaForm()
        {
            MetaDataTab.MetaObject = _order;
            // Only the first two characters of the culture name are used; for example "sv-SE"
            // becomes "sv".
            MetaDataTab.LanguageCode = ManagementContext.Current.ConsoleUICulture.ToString().Substring(0, 2);
            MetaDataTab.DataBind();
        }

        #endregion

        #region Private Methods

        private bool IsPaymentPlanView()
        {
            var viewName = ManagementHelper.GetValueFromQueryString("_v", "PurchaseOrder-ObjectView");

            // The match is exact and case-sensitive, and the query default makes the purchase
            // order view the fallback.
            return !string.IsNullOrEmpty(viewName) && viewName.Equals("PaymentPlan-ObjectView");
        }

        #endregion
        private OrderGroup _order;
        private int _orderGroupId;
    }
}
