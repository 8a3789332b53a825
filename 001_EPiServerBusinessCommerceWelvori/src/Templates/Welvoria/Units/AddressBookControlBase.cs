namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units
{
    using System.Collections.Generic;
    using System.Linq;

    using Mediachase.Commerce.Customers;

    /// <summary>
    /// Base for the address book controls: the current customer, its addresses and its preferred
    /// billing and shipping addresses.
    /// </summary>
    public class AddressBookControlBase : ControlBase
    {
        protected CustomerContact CurrentCustomerContact
        {
            get { return CustomerContext.Current.CurrentContact; }
        }

        /// <summary>
        /// The current customer's addresses; none without a current customer.
        /// </summary>
        protected IEnumerable<CustomerAddress> CustomerAddressList
        {
            get
            {
                return CurrentCustomerContact != null
                    ? CurrentCustomerContact.ContactAddresses
                    : Enumerable.Empty<CustomerAddress>();
            }
        }

        protected CustomerAddress DefaultBillingAddress
        {
            get { return CurrentCustomerContact != null ? CurrentCustomerContact.PreferredBillingAddress : null; }
        }

        protected CustomerAddress DefaultShippingAddress
        {
            get { return CurrentCustomerContact != null ? CurrentCustomerContact.PreferredShippingAddress : null; }
        }

        protected string GetHtmlEncodedString(string value)
        {
            return value.ToHtmlEncoded();
        }
    }
}
