/*
 * Renders the share of a line item's discount that belongs to its returned quantity, in a grid
 * cell. For a LineItem, DataBind shows the whole discount when every unit is returned. Otherwise
 * it rounds the per-unit discount in the billing currency and multiplies it by the returned
 * quantity. A DataRowView supplies the LineItemDiscountAmount and BillingCurrency columns
 * directly, and any other item shows zero.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    /// <summary>
    /// Summary description for ReturnFormLineItemDiscountTemplate
    /// </summary>
    public partial class ReturnFormLineItemDiscountTemplate : BaseUserControl, ICalretecListViewTemplate
    {
        #region ICalretecListViewTemplate Members

        private object _DataItem;
        public object DataItem
        {
            get { return _DataItem; }
            set { _DataItem = value; }
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public override void DataBind()
        {
            base.DataBind();

            var item = DataItem as LineItem;
            decimal discount = 0;
            Currency currency = Currency.Empty;

            if (item != null)
            {
                currency = new Currency(item.Parent.Parent.BillingCurrency);
                // A full return shows the stored discount unchanged, so no rounding error is
                // introduced by splitting it per unit.
                if (item.Quantity == item.ReturnQuantity)
                {
                    discount = item.LineItemDiscountAmount;
                }
                else
                {
                    // For example, discount 10, quantity 3 and return quantity 2 give
                    // Round(3.333…) = 3.33, then 3.33 × 2 = 6.66. A zero Quantity with a nonzero
                    // ReturnQuantity throws DivideByZeroException.
                    discount = currency.Round(item.LineItemDiscountAmount / item.Quantity) * item.ReturnQuantity;
                }
            }
            else if (DataItem is DataRowView)
            {
                var discountRow = DataItem as DataRowView;
                // The row path uses the stored discount as is, with no per-unit split.
                discount = GetSafeValueFromDataRow(discountRow, "LineItemDiscountAmount", decimal.Zero);
                currency = new Currency(GetSafeValueFromDataRow(discountRow, "BillingCurrency", string.Empty));
            }
            var money = Money.CreateMoneyWithDefaultCurrencyFallback(discount, currency);
            label1.Text = money.ToString();            
        }

        /// <summary>
        /// Returns the column value cast to T when the column exists, else defaultValue; a DBNull
        /// value in an existing column makes the cast throw.
        /// </summary>
        private T GetSafeValueFromDataRow<T>(DataRowView row, string key, T defaultValue)
        {
            var result = (object)defaultValue;

            if (row.Row.Table.Columns.Contains(key))
            {
                result = (T)row[key];
            }

            return (T)result;
        }
    }
}
