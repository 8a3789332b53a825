/*
 * Renders a payment's amount in its order's billing currency in a grid cell. DataBind handles only
 * Payment items; any other item shows zero with an empty currency passed to
 * CreateMoneyWithDefaultCurrencyFallback. Page_Load does nothing, so the label is filled only when
 * DataBind is called.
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
    /// Summary description for PaymentAmountTemplate
    /// </summary>
	public partial class PaymentAmountTemplate : BaseUserControl, ICalretecListViewTemplate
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
		{ }
		public override void DataBind()
		{
			base.DataBind();

			var payment = DataItem as Payment;
			decimal paymentAmount = 0;
			Currency currency = Currency.Empty;
			if (payment != null)
			{
				// The billing currency comes from the payment's parent's parent and becomes a
				// Currency through an explicit conversion; a null parent throws here.
				currency = (Currency)payment.Parent.Parent.BillingCurrency;
				paymentAmount = payment.Amount;
			}
			var money = Money.CreateMoneyWithDefaultCurrencyFallback(paymentAmount, currency);

			this.lblPaymentAmount.Text = money.ToString();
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
