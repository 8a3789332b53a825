/*
 * Shows the summary of one return order form as a repeater item. The form comes from the bound
 * DataItem, which wraps it in an ObjectRepeaterDataItem, and is cached on first read. Page_Load
 * sets up the return and exchange button holders with their class, view and place names. DataBind
 * then points both holders at the form's id and fills the labels for creation time, creator,
 * localized status, totals and notes. All money values use the currency of the parent purchase
 * order. DataBind does nothing when no OrderForm is bound.
 */
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps.Common.Design;
using Mediachase.Commerce.Manager.Apps.Core.Controls;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;
using System;
using System.Web.UI;
using EPiServer.Commerce.Order;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class ReturnOrderDetails : MCDataBoundControl
    {
        private const string ReturnOrderClassName = "ReturnOrder";
        private const string ReturnsButtonsHolderPlaceName = "ReturnButtonsHolder";
        private const string ExchangeButtonsHolderPlaceName = "ExchangeButtonsHolder";
        /// <summary>
        /// Cache behind CurrentOrderForm; it stays null until a bound OrderForm is found.
        /// </summary>
        OrderForm _orderForm;

        protected Label Label4;
        protected Label lblCreateDateTime;
        protected Label Label1;
        protected Label lblCreatedBy;
        protected Label Label10;
        protected Label lblStatus;
        protected Label lblItemsTotal;
        protected Label Label3;
        protected Label lblDiscountTotal;
        protected Label Label11;
        protected Label lblReturnTotal;
        protected Label Label2;
        protected Label lblNotes;
        protected BlockHeaderLight bh2;
        protected ButtonsHolder ReturnsButtonsHolder;
        protected BlockHeaderLight BlockHeaderLight1;
        protected ButtonsHolder ExchangeButtonsHolder;

        protected int OrderGroupId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("id");
            }
        }

        /// <summary>
        /// Returns null when DataItem is not an ObjectRepeaterDataItem or the wrapped item is not
        /// an OrderForm. A null result is not cached, so the lookup runs again on the next read.
        /// </summary>
        OrderForm CurrentOrderForm
        {
            get
            {
                if (_orderForm == null)
                {
                    ObjectRepeaterDataItem dataItem = DataItem as ObjectRepeaterDataItem;
                    _orderForm = (dataItem != null ? dataItem.DataItem : null) as OrderForm;
                }

                return _orderForm;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both holders are set up on every load, including postbacks; DataBind later adds the
            // ContainerId.
            this.ReturnsButtonsHolder.ClassName = ReturnOrderClassName;
            this.ReturnsButtonsHolder.ViewName = "PurchaseOrder-ObjectView";
            this.ReturnsButtonsHolder.PlaceName = ReturnsButtonsHolderPlaceName;
            this.ReturnsButtonsHolder.HolderMode = ButtonsHolder.Mode.ListViewUI;
            this.ExchangeButtonsHolder.ClassName = ReturnOrderClassName;
            this.ExchangeButtonsHolder.ViewName = "PurchaseOrder-ObjectView";
            this.ExchangeButtonsHolder.PlaceName = ExchangeButtonsHolderPlaceName;
            this.ExchangeButtonsHolder.HolderMode = ButtonsHolder.Mode.ListViewUI;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        public override void DataBind()
        {
            if (CurrentOrderForm != null)
            {
                BindButtonsHolder();
                this.lblCreateDateTime.Text = ManagementHelper.FormatDateTime(CurrentOrderForm.Created);

                // "n/a" stays unless CreatorId is set and a contact with that id exists. A
                // CreatorId that is not in GUID format makes the Guid constructor throw.
                this.lblCreatedBy.Text = "n/a";
                //Show creator name
                if (CurrentOrderForm.CreatorId != null)
                {
                    Guid createdByUserId = new Guid(CurrentOrderForm.CreatorId);
                    CustomerContact createdByCustomer = CustomerContext.Current.GetContactById(createdByUserId);
                    if (createdByCustomer != null)
                    {
                        this.lblCreatedBy.Text = createdByCustomer.GetHtmlEncodedFullName();
                    }
                }

                // The resource key is the enum type name, an underscore and the status name, so a
                // status Y looks up "ReturnFormStatus_Y" in OrderStrings.
                this.lblStatus.Text = (string)GetGlobalResourceObject("OrderStrings", typeof(ReturnFormStatus).Name + "_" + ((IReturnOrderForm)CurrentOrderForm).Status.ToString());

                // The parent purchase order's currency is used for all three totals, so they share
                // one format.
                var currency = ((IPurchaseOrder)CurrentOrderForm.Parent).Currency;
                var discountTotal = new Money(CurrentOrderForm.DiscountAmount, currency);
                var returnTotal = new Money(CurrentOrderForm.Total, currency);
                // Items total is the sum of placed price times return quantity, with no discount
                // applied. For example, 10.00 × 3 plus 5.00 × 1 gives 35.00. The discount is shown
                // on its own line.
                decimal itemsTotal = 0;
                foreach (var item in CurrentOrderForm.GetAllReturnLineItems())
                {
                    itemsTotal += item.PlacedPrice * item.ReturnQuantity;
                }

                // The discount is shown negated, so a discount of 5.00 appears as a negative
                // amount.
                this.lblDiscountTotal.Text = discountTotal.Negate().ToString();
                this.lblReturnTotal.Text = returnTotal.ToString();
                this.lblItemsTotal.Text = new Money(itemsTotal, currency).ToString();

                // The comment is HTML-encoded because Label.Text is written to the page as-is.
                this.lblNotes.Text = Server.HtmlEncode(CurrentOrderForm.ReturnComment);
            }

        }

        /// <summary>
        /// Called from DataBind only after CurrentOrderForm was found. The wrapped item is cast
        /// directly to IReturnOrderForm, and both holders get the form id as ContainerId before
        /// their own DataBind.
        /// </summary>
        private void BindButtonsHolder()
        {
            var dataItem = DataItem as ObjectRepeaterDataItem;
            if (null != dataItem && dataItem.DataItem != null)
            {
                IReturnOrderForm itemToBind = (IReturnOrderForm)dataItem.DataItem;
                ReturnsButtonsHolder.ContainerId = itemToBind.OrderFormId.ToString();
                ReturnsButtonsHolder.DataBind();
                ExchangeButtonsHolder.ContainerId = itemToBind.OrderFormId.ToString();
                ExchangeButtonsHolder.DataBind();
            }
        }
    }
}
