/*
 * Shows one of the customer's default addresses, billing or shipping as AddressType chooses,
 * either as a block of HTML-encoded fields or as a "not set" message. On load it first raises
 * BindControlData and then binds. Anything a handler sets on the control during that event, such
 * as AddressType, therefore takes effect in the same request. The chosen address is read again
 * from the base class's default billing or shipping address on each access.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Security;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.AddressBook
{
	public class DefaultAddress : AddressBookControlBase
	{
		protected Literal AddressHeading;
		protected PlaceHolder AddressNotSetView;
		protected Literal NotSetMessage;
		protected PlaceHolder AddressView;
		protected Literal AddressFName;
		protected Literal AddressLName;
		protected Literal AddressCompany;
		protected Literal AddressLine1;
		protected Literal AddressPostalcode;
		protected Literal AddressCity;
		protected Literal AddressCountry;
		protected Literal AddressPhoneNumber;

		public delegate void BindDataHandler(Object sender, EventArgs e);
		public event BindDataHandler BindControlData;

		/// <summary>
		/// Only Billing selects the billing address; any other value selects the default shipping
		/// address.
		/// </summary>
		public CustomerAddressTypeEnum AddressType { get; set; }

		protected string DefaultAddressCssClass
		{
			get
			{
				return AddressType == CustomerAddressTypeEnum.Billing ?
					"enoEditInfoDefaultBilling" : "enoEditInfoBilling";
			}
		}

		/// <summary>
		/// Gives no extra class when an address exists and the hidden class otherwise, so markup
		/// that uses it is hidden while nothing is set.
		/// </summary>
		protected string EditModeCssClass
		{
			get
			{
				return CurrentAddress != null ? string.Empty : "enoHidden";
			}
		}

		private CustomerAddress CurrentAddress
		{
			get
			{
				return AddressType == CustomerAddressTypeEnum.Billing ?
					DefaultBillingAddress : DefaultShippingAddress;				
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// The null check skips raising the event when no handler is attached.
			if (BindControlData != null)
			{
				BindControlData(sender, e);
		    }
			BindData();
		}

		protected string AddressID { get; set; }

        private void BindData()
        {
            AddressHeading.Text = AddressType == CustomerAddressTypeEnum.Billing ?
                        Translate("/Welvoria/MyProfile/AddressBook/DefaultBillingHeading") :
                        Translate("/Welvoria/MyProfile/AddressBook/DefaultShippingHeading");

            // With no address, the early return leaves the field literals unfilled and AddressID
            // null.
            if (CurrentAddress == null)
            {
                AddressNotSetView.Visible = true;
                AddressView.Visible = false;
                NotSetMessage.Text = AddressType == CustomerAddressTypeEnum.Billing ?
                    Translate("/Welvoria/MyProfile/AddressBook/NotSetDefaultBillingAddress") :
                    Translate("/Welvoria/MyProfile/AddressBook/NotSetDefaultShippingAddress");
                return;
            }
            // AddressID keeps the address key as text and is set only when an address exists.
            AddressID = CurrentAddress.AddressId.ToString();
            AddressNotSetView.Visible = false;
            AddressView.Visible = true;

            AddressFName.Text = GetHtmlEncodedString(CurrentAddress.FirstName);
            AddressLName.Text = GetHtmlEncodedString(CurrentAddress.LastName);
            AddressCompany.Text = GetHtmlEncodedString(CurrentAddress.OrganizationName);
            AddressLine1.Text = GetHtmlEncodedString(CurrentAddress.Line1);
            AddressPostalcode.Text = GetHtmlEncodedString(CurrentAddress.PostalCode);
            AddressCity.Text = GetHtmlEncodedString(CurrentAddress.City);
            // The country goes through GetCountryName rather than the HTML-encoding helper the
            // other fields use.
            AddressCountry.Text = GetCountryName(CurrentAddress.CountryCode);
            AddressPhoneNumber.Text = GetHtmlEncodedString(CurrentAddress.DaytimePhoneNumber);
        }
	}
}
