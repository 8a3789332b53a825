/*
 * Supplies HTML-ready text for one order address: the name, company, street line, postal code with
 * city, country and a header. Every value comes from the OrderAddress property. When no address is
 * set, the address fields fall back to a non-breaking space, while the company falls back to an
 * empty string. IsBillingAddress picks the header text and decides whether the company can appear
 * at all.
 */
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Extensions;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail
{
    public partial class OrderAddressModule : AddressBookControlBase
    {
        /// <summary>
        /// Stands in for missing address fields. It is already markup, so it is returned without
        /// encoding.
        /// </summary>
        private const string Empty = "&nbsp;";
        /// <summary>
        /// Joins two values with one space, for example a postal code and a city.
        /// </summary>
        private const string FormatString = "{0} {1}";


        #region Properties

        public OrderAddress OrderAddress { get; set; }

        public bool IsBillingAddress { get; set; }

        #endregion

        #region Protected properties

        protected string Name
        {
            get
            {
                if (OrderAddress != null)
                    return string.Format(FormatString, OrderAddress.FirstName, OrderAddress.LastName).ToHtmlEncoded();
                return Empty;
            }
        }

        protected string Company
        {
            get
            {
                // The organization name is shown only on billing addresses, and only when the
                // current user is a company admin.
                if (!IsBillingAddress || !ProfileHelper.IsCompanyAdmin)
                    return string.Empty;

                if (OrderAddress == null || OrderAddress.Parent == null)
                    return string.Empty;

                // The contact is looked up through the customer ID on the address's parent order
                // group. The name is left empty when that contact has no organization.
                CustomerContact contact = CustomerContext.Current.GetContactById(OrderAddress.Parent.CustomerId);
                if (contact == null || contact.ContactOrganization == null)
                    return string.Empty;

                return contact.ContactOrganization.Name.ToHtmlEncoded();
            }
        }

        protected string Line1
        {
            get
            {
                if (OrderAddress != null)
                    return OrderAddress.Line1.ToHtmlEncoded();
                return Empty;
            }
        }

        protected string Zip
        {
            get
            {
                if (OrderAddress != null)
                    return string.Format(FormatString, OrderAddress.PostalCode, OrderAddress.City).ToHtmlEncoded();
                return Empty;
            }
        }

        protected string Country
        {
            get
            {
                // The country name comes from the base class lookup of the stored country code.
                if (OrderAddress != null)
                    return GetCountryName(OrderAddress.CountryCode);
                return Empty;
            }
        }

        protected string ControlHeader
        {
            get
            {
                return IsBillingAddress ? Translate("/Welvoria/MyProfile/OrderDetail/BillingAddress") : Translate("/Welvoria/MyProfile/OrderDetail/ShippingAddress");
            }
        }

        #endregion
    }
}
