using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Handle member account address
    /// </summary>
    public class AddressController
    {
        /// <summary>
        /// The contact is read once when the controller is built, so the instance methods act for
        /// whoever was signed in at that moment; it may be null for an anonymous visitor.
        /// </summary>
        private CustomerContact _customerContact = CustomerContext.Current.CurrentContact;

        /// <summary>
        /// Add an address
        /// </summary>
        /// <param name="address"></param>
        /// <param name="isDefaultBillingAddress"></param>
        /// <param name="isDefaultShippingAddress"></param>
        /// <returns></returns>
        public Address AddAddress(Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            return AddAddress(_customerContact, address, isDefaultBillingAddress, isDefaultShippingAddress);
        }

        /// <summary>
        /// Add an address
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="address"></param>
        /// <param name="isDefaultBillingAddress"></param>
        /// <param name="isDefaultShippingAddress"></param>
        /// <returns></returns>
        public static Address AddAddress(CustomerContact contact, Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            // A missing contact or address returns null rather than throwing, so callers must
            // check the result.
            if (contact == null || address == null) return null;

            // The new address is tied to the current application and attached to the contact
            // before its fields are set, so the single SaveChanges below stores both the link and
            // the values.
            var newAddress = CustomerAddress.CreateForApplication(Mediachase.Commerce.Core.AppContext.Current.ApplicationId);
            contact.AddContactAddress(newAddress);
            
            // Update the address's details
            UpdateCustomerAddress(contact, newAddress, address, isDefaultBillingAddress, isDefaultShippingAddress);
            contact.SaveChanges();

            var newAddressResult = new Address(newAddress);
            // When the caller gave no country name, one is looked up from the code so the returned
            // view model still shows a name; the stored address keeps the empty name.
            if (string.IsNullOrEmpty(address.CountryName))
            {
                newAddressResult.CountryName = GetCountryName(newAddress.CountryCode);
            }

            return newAddressResult;
        }

        /// <summary>
        /// Gets the country name.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        private static string GetCountryName(string countryCode)
        {
            // The match is ordinal and case-sensitive, so "se" does not find "SE"; an unknown or
            // null code yields an empty name.
            var country = CountryManager.GetCountries().Country.Where(c => c.Code.Equals(countryCode, StringComparison.Ordinal)).FirstOrDefault();
            if (country == null) return string.Empty;
            return country.Name;
        }

        /// <summary>
        /// Updates a customer address with the given values
        /// </summary>
        /// <param name="customerContact">The customer contact to update</param>
        /// <param name="customerAddress">The address to update</param>
        /// <param name="address">View model address to update with</param>
        private static void UpdateCustomerAddress(CustomerContact customerContact, CustomerAddress customerAddress, Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            // Set the new address details
            customerAddress.Name = address.Title;
            customerAddress.FirstName = address.FirstName;
            customerAddress.LastName = address.LastName;
            customerAddress.OrganizationName = address.Company;
            customerAddress.Email = address.Email;
            customerAddress.DaytimePhoneNumber = address.PhoneNumber;
            customerAddress.CountryCode = address.CountryCode;
            customerAddress.CountryName = address.CountryName;
            customerAddress.PostalCode = address.PostalCode;
            customerAddress.Line1 = address.Line1;
            customerAddress.Line2 = address.Line2;
            customerAddress.City = address.Town;
            customerAddress.State = address.County;



            // Each preferred-address flag is only cleared when it points at this address, so
            // unticking the box on one address never clears a default that belongs to another.
            if (isDefaultBillingAddress)
            {
                customerContact.PreferredBillingAddress = customerAddress;
            }
            else if (customerContact.PreferredBillingAddressId == customerAddress.AddressId)
            {
                customerContact.PreferredBillingAddressId = null;
            }

            if (isDefaultShippingAddress)
            {
                customerContact.PreferredShippingAddress = customerAddress;
            }
            else if (customerContact.PreferredShippingAddressId == customerAddress.AddressId)
            {
                customerContact.PreferredShippingAddressId = null;
            }
        }

        /// <summary>
        /// Edit an address
        /// </summary>
        /// <param name="address"></param>
        /// <param name="isDefaultBillingAddress"></param>
        /// <param name="isDefaultShippingAddress"></param>
        public void EditAddress(Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            EditMemberAccountAddress(_customerContact, address, isDefaultBillingAddress, isDefaultShippingAddress);
        }

        /// <summary>
        /// Edit an address
        /// </summary>
        /// <param name="customerContact"></param>
        /// <param name="address"></param>
        /// <param name="isDefaultBillingAddress"></param>
        /// <param name="isDefaultShippingAddress"></param>
        public static void EditMemberAccountAddress(CustomerContact customerContact, Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            if (customerContact == null) return;

            // An id that matches none of the contact's addresses leaves everything unchanged and
            // reports nothing.
            var customerAddress = customerContact.ContactAddresses.FirstOrDefault(x => x.PrimaryKeyId == address.AddressId);
            if (customerAddress == null) return;

            // The address is registered for update before its fields change, so SaveChanges writes
            // the edited values.
            customerContact.UpdateContactAddress(customerAddress);

            // Update the address's details
            UpdateCustomerAddress(customerContact, customerAddress, address, isDefaultBillingAddress, isDefaultShippingAddress);

            customerContact.SaveChanges();
        }

        /// <summary>
        /// Gets a member account address by address id
        /// </summary>
        /// <param name="addressId"></param>
        /// <returns></returns>
        public Address GetAddress(Guid addressId)
        {
            return GetMemberAccountAddress(_customerContact, addressId);
        }

        /// <summary>
        /// Gets a member account address by address id
        /// </summary>
        /// <param name="customerContact"></param>
        /// <param name="addressId"></param>
        /// <returns></returns>
        public static Address GetMemberAccountAddress(CustomerContact customerContact, Guid addressId)
        {
            if (customerContact == null) return null;

            // The lookup result is checked before it is wrapped, so an id that matches none of the
            // contact's addresses returns null.
            var customerAddress = customerContact.ContactAddresses.FirstOrDefault(x => x.PrimaryKeyId == addressId);
            if (customerAddress == null) return null;
            var address = new Address(customerAddress);

            if (address == null) return null;

            // Default flags are derived from the contact each time rather than stored on the
            // address.
            address.IsDefaultBillingAddress = (customerContact.PreferredBillingAddressId == address.AddressId);
            address.IsDefaultShippingAddress = (customerContact.PreferredShippingAddressId == address.AddressId);

            return address;
        }
    }
}
