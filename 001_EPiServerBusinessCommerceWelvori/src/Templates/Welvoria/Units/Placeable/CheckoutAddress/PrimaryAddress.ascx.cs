/*
 * Shows the signed-in customer's preferred shipping or billing address, picked by
 * IsShippingAddress, as HTML-encoded text in five literals. It hides the whole control for
 * anonymous users or when no such address exists. AddressId and IsEmpty expose the loaded address
 * to the hosting step and hold meaningful values only after Page_Load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress
{
    public class PrimaryAddress : CheckoutControlBase
    {
        /// <summary>
        /// Serves both name and place. For example, first "Ann" and last "Lee" give "Ann Lee", and
        /// postal code "1234" and town "Oslo" give "1234 Oslo".
        /// </summary>
        private const string NameFormat = "{0} {1}";

        private Address _address;

        protected Literal Name;
        protected Literal Company;
        protected Literal Address1;
        protected Literal Zip;
        protected Literal Country;

        public string AddressId
        {
            get
            {
                // An empty string means no address was found, so callers must treat "" as no
                // selection.
                if (_address != null)
                {
                    return _address.AddressId.ToString();
                }

                return string.Empty;
            }
        }

        public bool IsEmpty
        {
            get { return this._address == null; }
        }

        public bool IsShippingAddress
        {
            get;
            set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The address loads on every request, postbacks included, so AddressId and IsEmpty
            // stay valid. Only filling the literals is skipped on postback.
            this._address = this.IsShippingAddress ? this.GetPreferredShippingAddress() : this.GetPreferredBillingAddress();
            if (!this.IsAuthenticated || this._address == null)
            {
                this.Visible = false;
                return;
            }

            if (!this.Page.IsPostBack)
            {
                this.BindData(this._address);
            }
        }

        private void BindData(Address address)
        {
            // Encoding happens after formatting, so it covers both parts. A null part formats as
            // empty, which leaves a leading or trailing space.
            this.Name.Text = string.Format(PrimaryAddress.NameFormat, address.FirstName, address.LastName).ToHtmlEncoded();
            this.Company.Text = address.Company.ToHtmlEncoded();
            this.Address1.Text = address.Line1.ToHtmlEncoded();
            this.Zip.Text = string.Format(PrimaryAddress.NameFormat, address.PostalCode, address.Town).ToHtmlEncoded();
            this.Country.Text = address.CountryName.ToHtmlEncoded();
        }
    }
}
