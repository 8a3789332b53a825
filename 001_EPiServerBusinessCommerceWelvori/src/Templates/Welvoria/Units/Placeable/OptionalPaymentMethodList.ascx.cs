/*
 * Shows each optional payment method as a list row, with a checkbox and a payment plugin control,
 * and works out how much of the order is still left to pay. DataBind binds the DataSource table's
 * default view to the list. The ItemDataBound handler then loads each row's plugin into its
 * placeholder, giving the control the method's system keyword as its ID. Later,
 * GetCheckedPaymentMethods reads the checked boxes and GetPaymentOptionControls finds the matching
 * plugin controls by that ID. UpdateRemainingCost_Click sums what those plugins would charge and
 * subtracts the total from the payment cost.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public partial class OptionalPaymentMethodList : ControlBase
    {
        protected ListView OptionalPaymentOptionList;
        protected Label PayByGiftCardString;
        protected Label RemainToPayString;
        protected LinkButton UpdateRemainingCost;

        /// <summary>
        /// Set from the checkout controller when the control is constructed, so every request gets
        /// the cost as it stands at that moment.
        /// </summary>
        private PaymentCost _paymentCost = new CheckoutController().GetPaymentCost().PaymentCost;

        public PaymentMethodDto.PaymentMethodDataTable DataSource { get; set; }

        /// <summary>
        /// Header, footer and empty-data items are skipped, because only data items carry a payment
        /// method row.
        /// </summary>
        protected void OptionalPaymentOptionList_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                LoadPaymentMethodControl(e.Item as ListViewDataItem);
            }
        }

        /// <summary>
        /// Plugin controls are created only here, while the list is being data-bound.
        /// FindPaymentControl can therefore find them only after DataBind has run in the same
        /// request.
        /// </summary>
        private void LoadPaymentMethodControl(ListViewDataItem dataItem)
        {
            if (dataItem != null)
            {
                // The cast to DataRowView holds only because DataBind binds the table's default
                // view, not the table itself.
                var systemKeyword = ((PaymentMethodDto.PaymentMethodRow)((DataRowView)dataItem.DataItem).Row).SystemKeyword;

                var holder = (PlaceHolder)dataItem.FindControl("PaymentOptionHolder");
                Control control = StoreHelper.LoadPaymentPlugin(this, systemKeyword);
                // Using the keyword as the ID is what lets FindPaymentControl locate the plugin
                // later with holder.FindControl(keyword).
                control.ID = systemKeyword;
                control.EnableViewState = true;
                holder.Controls.Add(control);
            }
        }

        public override void DataBind()
        {
            base.DataBind();

            // The table binds as the rows of its default view (DataRowView), as ASP.NET binds a DataTable; Mono's list
            // controls enumerate a typed table's rows instead.
            this.OptionalPaymentOptionList.DataSource = DataSource == null ? null : DataSource.DefaultView;
            this.OptionalPaymentOptionList.DataBind();
        }

        protected void UpdateRemainingCost_Click(object sender, EventArgs e)
        {
            // Running total of what the checked plugins would pay, starting at zero in the site
            // currency.
            Money initCost = new Money(0m, SiteContext.Current.Currency);

            var cartHelper = new CartHelper(Cart.DefaultName, Mediachase.Commerce.Security.SecurityContext.Current.CurrentUserId, new MarketStorage().GetCurrentMarket());

            foreach (IPaymentOption option in GetPaymentOptionControls())
            {
                // PreProcess returns a payment for the current cart's order form; only its Amount
                // is used here, to total what this option would cover.
                Payment fakePayment = option.PreProcess(cartHelper.OrderForm);
                initCost += new Money(fakePayment.Amount, SiteContext.Current.Currency);
            }

            // Example: a total cost of 100 with a gift card plugin returning 30 shows 70 left to
            // pay and 30 paid by gift card.
            Money paymentLeft = _paymentCost.TotalCost - initCost;

            RemainToPayString.Text = paymentLeft.ToString();
            PayByGiftCardString.Text = initCost.ToString();
        }

        /// <summary>
        /// Returns one row for each checked box whose keyword is found in DataSource.
        /// </summary>
        public IEnumerable<PaymentMethodDto.PaymentMethodRow> GetCheckedPaymentMethods()
        {
            // Rows are returned in the order their boxes appear in the list. A checked keyword
            // with no matching row adds nothing, and a null DataSource gives an empty result.
            List<PaymentMethodDto.PaymentMethodRow> checkedMethod = new List<PaymentMethodDto.PaymentMethodRow>();
            List<string> keywords = new List<string>();
            
            foreach (ListViewDataItem item in OptionalPaymentOptionList.Items)
            {
                if (((CheckBox)item.FindControl("PaymentOptionCheckBox")).Checked)
                {
                    // The keyword comes from the list's data key for the item, not from the
                    // checkbox.
                    keywords.Add(OptionalPaymentOptionList.DataKeys[item.DataItemIndex].Value.ToString());
                }
            }

            if (DataSource != null)
            {
                foreach (string keyword in keywords)
                {
                    foreach (PaymentMethodDto.PaymentMethodRow row in DataSource)
                    {
                        // Keywords match case-insensitively, and only the first matching row is
                        // taken for each keyword.
                        if (string.Compare(row.SystemKeyword, keyword, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            checkedMethod.Add(row);
                            break;
                        }
                    }
                }
            }
            
            return checkedMethod;
        }

        public IEnumerable<IPaymentOption> GetPaymentOptionControls()
        {
            IEnumerable<PaymentMethodDto.PaymentMethodRow> checkedMethod = GetCheckedPaymentMethods();

            // Each entry is whatever FindPaymentControl returns, which is null when no placeholder
            // holds a control with that keyword.
            return checkedMethod.Select(row => FindPaymentControl(row.SystemKeyword))
               .ToList();
        }

        /// <summary>
        /// Searches every item's placeholder and returns the first control with that ID that
        /// implements IPaymentOption.
        /// </summary>
        private IPaymentOption FindPaymentControl(string keyword)
        {
            IPaymentOption paymentOption = null;

            foreach (ListViewDataItem item in OptionalPaymentOptionList.Items)
            {
                PlaceHolder holder = item.FindControl("PaymentOptionHolder") as PlaceHolder;
                if (holder != null)
                {
                    IPaymentOption option = holder.FindControl(keyword) as IPaymentOption;

                    if (option != null)
                    {
                        paymentOption = option;
                        break;
                    }
                }
            }

            return paymentOption;
        }
    }
}
