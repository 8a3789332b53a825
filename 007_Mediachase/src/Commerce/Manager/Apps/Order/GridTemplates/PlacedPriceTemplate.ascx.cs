/*
 * Renders a line item's placed price in its order's billing currency in a grid cell. DataBind
 * handles only LineItem items; any other item shows zero with an empty currency passed to
 * CreateMoneyWithDefaultCurrencyFallback. The label is filled only when DataBind is called.
 */
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using System;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    /// <summary>
    /// Summary description for PlacedPriceTemplate
    /// </summary>
	public partial class PlacedPriceTemplate : BaseUserControl, ICalretecListViewTemplate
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

			var lineItem = DataItem as LineItem;
			decimal placedPrice = 0;
			Currency currency = Currency.Empty;
			if (lineItem != null)
			{
				// The currency comes from the line item's parent's parent, so both parents must be
				// non-null.
				currency = new Currency(lineItem.Parent.Parent.BillingCurrency);
				// PlacedPrice is shown as stored, without rounding or multiplying by quantity.
				placedPrice = lineItem.PlacedPrice;
			}
			lblPlacedPrice.Text = Money.CreateMoneyWithDefaultCurrencyFallback(placedPrice, currency).ToString();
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
