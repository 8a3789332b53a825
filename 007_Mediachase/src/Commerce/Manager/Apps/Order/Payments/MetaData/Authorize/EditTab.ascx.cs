/*
 * Edit tab for the card details of a credit card payment. LoadContext takes the payment from the
 * first meta object in the context. DataBind then shows its holder name, a masked card number and
 * the expiry. SaveChanges writes the fields back onto whichever CreditCardPayment it finds in the
 * save context, and the mask is what lets it tell an untouched number from a newly typed one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Manager.Apps.Order.Payments.MetaData.Authorize
{
	public class EditTab : CoreBaseUserControl, IAdminTabControl, IDynamicParamControl, IAdminContextControl
	{
		CreditCardPayment _payment = new CreditCardPayment();
		int _ObjectId = 0;
		int _MetaClassId = 0;
		Dictionary<string, MetaObject> _metaObjects = null;

		protected Image Image1;
		protected Image Image2;
		protected Image Image3;
		protected Image Image4;
		protected Label Label7;
		protected TextBox creditCardName;
		protected Label Label8;
		protected RequiredFieldValidator RequiredFieldValidator5;
		protected Label Label9;
		protected TextBox creditCardNumber;
		protected RequiredFieldValidator RequiredFieldValidator6;
		protected Mediachase.Commerce.Website.Controls.CreditCardValidator CCValidator;
		protected Label Label10;
		protected DropDownList creditCardExpireMonth;
		protected DropDownList creditCardExpireYear;
		protected Label Label11;
		protected TextBox creditCardCSC;
		protected RequiredFieldValidator CIDValidator;

		public int ObjectId
		{
			get { return _ObjectId; }
			set { _ObjectId = value; }
		}

		public int MetaClassId
		{
			get { return _MetaClassId; }
			set { _MetaClassId = value; }
		}

		// Page Events
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		public override void DataBind()
		{
			base.DataBind();
			BindForm();
		}

		private void BindForm()
		{
			// A missing payment or a New payment leaves the form as rendered.
			if (Payment == null || Payment.ObjectState == MetaObjectState.New)
				return;

			creditCardName.Text = Payment.CustomerName;
			// get the credit card number, and mask it
			string cardNumber = Payment.CreditCardNumber;
			// Star count: ten when there is no number, otherwise the full length. A 16-digit
			// number becomes 16 stars followed by its last 4 digits, 20 characters in all; a
			// 3-digit number becomes three stars and its 3 digits.
			int strLength = 10;
			if (!string.IsNullOrEmpty(cardNumber))
			{
				strLength = cardNumber.Length;
				if (strLength > 4)
					cardNumber = cardNumber.Substring(cardNumber.Length - 4);
			}
			for (; strLength > 0; strLength--)
				cardNumber = "*" + cardNumber;
			creditCardNumber.Text = cardNumber;
			
			ManagementHelper.SelectListItem(creditCardExpireMonth, Payment.ExpirationMonth);
			ManagementHelper.SelectListItem(creditCardExpireYear, Payment.ExpirationYear);
		}
		#region IAdminTabControl Members

		/// <summary>
		/// Saves the changes.
		/// </summary>
		/// <param name="context">The context.</param>
		public void SaveChanges(IDictionary context)
		{
			CreditCardPayment cc = null;
			// Takes the first CreditCardPayment value in the context's key order, whatever its
			// key.
			foreach (string key in context.Keys)
			{
				if (context[key] is Mediachase.Commerce.Orders.CreditCardPayment)
				{
					cc = context[key] as CreditCardPayment;
					break;
				}
			}
			if (cc == null)
				throw new InvalidCastException("Must be of type CreditCardPayment");

			// The date is built on day 1 only to check the two selections; an impossible month or
			// year throws here, before any payment field is written.
			DateTime expireDate = new DateTime(int.Parse(creditCardExpireYear.SelectedValue == null ? "0" : creditCardExpireYear.SelectedValue), int.Parse(creditCardExpireMonth.SelectedValue == null ? "0" : creditCardExpireMonth.SelectedValue), 1);

			cc.CustomerName				= creditCardName.Text;
			// The text box value is saved exactly as entered, unless it is still the masked form,
			// in which case the stored number is kept.
			if (!creditCardNumber.Text.StartsWith("*"))
				cc.CreditCardNumber			= creditCardNumber.Text;
			cc.ExpirationMonth			= expireDate.Month;
			cc.ExpirationYear			= expireDate.Year;
			// The security code overwrites the stored one on every save, even when the box is left
			// empty.
			cc.CreditCardSecurityCode	= creditCardCSC.Text;
		}

		public CreditCardPayment Payment
		{
			get { return _payment; }
		}

		#endregion

		#region IAdminContextControl Members

		/// <summary>
		/// Loads the context.
		/// </summary>
		/// <param name="context">The context.</param>
		public void LoadContext(IDictionary context)
		{
			if (context.Contains("MetaObjectsContext"))
				_metaObjects = (Dictionary<string, MetaObject>)context["MetaObjectsContext"];

			if (_metaObjects == null)
				return;

			if (_metaObjects.Count > 0)
				_payment = _metaObjects.Values.ToArray()[0] as CreditCardPayment;
		}
		#endregion
	}
}
