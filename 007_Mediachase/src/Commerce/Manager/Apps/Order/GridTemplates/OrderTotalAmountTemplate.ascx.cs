/*
 * Renders an order group's Total in its billing currency in a grid cell. DataBind handles only
 * OrderGroup items; any other item shows zero with an empty currency passed to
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
    /// Summary description for OrderTotalAmountTemplate
    /// </summary>
	public partial class OrderTotalAmountTemplate : BaseUserControl, ICalretecListViewTemplate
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

			var orderGroup = DataItem as OrderGroup;
			decimal amount = 0;
			Currency currency = Currency.Empty;
			if (orderGroup != null)
			{
				// The currency is built from the order's BillingCurrency code, and Total is shown
				// without rounding here.
				currency = new Currency(orderGroup.BillingCurrency);
				amount = orderGroup.Total;
			}
			var money = Money.CreateMoneyWithDefaultCurrencyFallback(amount, currency);

			this.lblOrderTotalAmount.Text = money.ToString();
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
