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
        private CustomerContact _currentCustomerContact;

        /// <summary>
        /// The current customer, read once for the control's request: the customer context answers a new contact on each
        /// read where the customer cache is off, and the delete handler clears a default on the contact that it saves.
        /// </summary>
        protected CustomerContact CurrentCustomerContact
        {
            get { return _currentCustomerContact ?? (_currentCustomerContact = CustomerContext.Current.CurrentContact); }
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
