/*
 * Lists a signed-in customer's saved addresses, leaving out the preferred shipping or billing
 * address (chosen by IsShippingAddress), in a repeater, and hides its container when there is
 * nothing to list. Page_Load reads the current contact, filters and maps the addresses, and binds
 * them only on a first load. IsShippingAddress must be set before Page_Load runs, since it picks
 * which preferred address is left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress
{
    public class OtherAddresses : CheckoutControlBase
    {
        private IEnumerable<Address> _otherAddresses;

        protected HtmlGenericControl AddressesContainer;
        protected HtmlGenericControl otherAddressTitle;
        protected Repeater AddressList;

        /// <summary>
        /// Only Page_Load fills the field, and only on a first load, so on a postback this reports
        /// true even when addresses are shown.
        /// </summary>
        public bool IsEmpty
        {
            get { return _otherAddresses == null || _otherAddresses.Count() == 0; }
        }

        public bool IsShippingAddress
        {
            get;
            set;
        }

        public bool AutoSelectOnAddAddress
        {
            get;
            set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Get Addresses
            CustomerContact customerContact = CustomerContext.Current != null ? CustomerContext.Current.CurrentContact : null;

            // if user is Anonymous Or CustomerContact = null
            if (!this.IsAuthenticated || customerContact == null || customerContact.ContactAddresses == null)
            {
                this.AddressesContainer.Style["display"] = "none";
                return;
            }

            // firstly, display addresses to user
            if (!Page.IsPostBack)
            {
                // Example: the preferred address has ID 5 and the contact holds 3, 5 and 7, so 3
                // and 7 are listed. With no preferred address, all of them are listed.
                CustomerAddress defaultAddress = IsShippingAddress ?
                    customerContact.PreferredShippingAddress : customerContact.PreferredBillingAddress;

                // The query is deferred, so each Count() and the DataBind enumerate it again,
                // calling GetCountryName for every address each time.
                this._otherAddresses = customerContact.ContactAddresses
                    .Where(contact => (defaultAddress == null || defaultAddress.AddressId != contact.AddressId))
                    .Select(contact => new Address(contact) { CountryName = this.GetCountryName(contact.CountryCode) });

                if (this._otherAddresses.Count() > 0)
                {
                    this.AddressList.DataSource = this._otherAddresses;
                    this.AddressList.DataBind();

                    Address newAddress = this.GetPreferredShippingAddress();
                    // The title depends on a preferred shipping address existing, even when this
                    // list shows billing addresses.
                    this.otherAddressTitle.Style["display"] = newAddress != null ? "block" : "none";
                }
                else
                {
                    this.AddressesContainer.Style["display"] = "none";
                }
            }
        }
    }
}
