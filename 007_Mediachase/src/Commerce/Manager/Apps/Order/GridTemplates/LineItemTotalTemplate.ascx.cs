/*
 * Renders a line item's discounted price as money in a grid cell. For a LineItem, DataBind asks
 * one of two injected calculators for the price in the order's billing currency, choosing by
 * return quantity. For a DataRowView it reads the BillingCurrency and DiscountedPrice columns. The
 * amount is then rounded by the currency, or replaced by zero when no currency code was found,
 * before formatting.
 */
using System;
using System.Data;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{	
	public partial class LineItemTotalTemplate : BaseUserControl, ICalretecListViewTemplate
	{
		/// <summary>
		/// Static fields shared by every instance of the template; DataBind reaches the calculators
		/// through their Service property.
		/// </summary>
		private static readonly Injected<ILineItemCalculator> _lineItemCalculator = default(Injected<ILineItemCalculator>);
		private static readonly Injected<IReturnLineItemCalculator> _returnLineItemCalculator = default(Injected<IReturnLineItemCalculator>);

		#region ICalretecListViewTemplate Members
		private object _DataItem;
        public object DataItem
        {
			get { return this._DataItem; }
			set { this._DataItem = value; }
        }
        #endregion

		public override void DataBind() {
			base.DataBind();

			decimal discountedPrice = 0;
			var currency = Currency.Empty;

			var lineItem = this.DataItem as LineItem;
			if (lineItem != null)
			{
				currency = new Currency(lineItem.Parent.Parent.BillingCurrency);
				// A zero return quantity uses the regular calculator; any other value uses the
				// return line item calculator.
				if (lineItem.ReturnQuantity == decimal.Zero)
				{
					discountedPrice = _lineItemCalculator.Service.GetDiscountedPrice(lineItem, currency).Amount;
				}
				else
				{
					discountedPrice = _returnLineItemCalculator.Service.GetDiscountedPrice(lineItem, currency).Amount;
				}
			}
			else
			{
				var lineItemRow = this.DataItem as DataRowView;
				if (lineItemRow != null)
				{
					// A missing column yields the default: an empty currency code or a zero price.
					currency = new Currency(this.GetSafeValueFromDataRow(lineItemRow, "BillingCurrency", string.Empty));
					discountedPrice = this.GetSafeValueFromDataRow(lineItemRow, "DiscountedPrice", decimal.Zero);
				}
			}

			// it means there were problems with retrieving the currency
			var money = Money.CreateMoneyWithDefaultCurrencyFallback(string.IsNullOrEmpty(currency.CurrencyCode) ? decimal.Zero : currency.Round(discountedPrice), currency);

			// The rounding happened before formatting: a row without a BillingCurrency column
			// shows zero even if DiscountedPrice holds 12.5.
			this.label1.Text = money.ToString();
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
