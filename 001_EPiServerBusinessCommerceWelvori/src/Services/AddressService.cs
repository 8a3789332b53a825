using System;
using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// The address book of the current contact, or of a member of the contact's company.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AddressService : ServiceBase, IAddressService
    {
        public AddressResult AddAddress(Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            return Save(address, () => new AddressController().AddAddress(address, isDefaultBillingAddress, isDefaultShippingAddress));
        }

        public AddressResult AddMemberAddress(Guid contactPrimaryKeyId, Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            return Save(address, () => AddressController.AddAddress(GetContact(contactPrimaryKeyId), address, isDefaultBillingAddress, isDefaultShippingAddress));
        }

        public AddressResult EditAddress(Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            return Save(address, () =>
            {
                var controller = new AddressController();
                controller.EditAddress(address, isDefaultBillingAddress, isDefaultShippingAddress);
                return controller.GetAddress(address.AddressId);
            });
        }

        public AddressResult EditMemberAddress(Guid contactPrimaryKeyId, Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress)
        {
            return Save(address, () =>
            {
                var contact = GetContact(contactPrimaryKeyId);
                AddressController.EditMemberAccountAddress(contact, address, isDefaultBillingAddress, isDefaultShippingAddress);
                return AddressController.GetMemberAccountAddress(contact, address.AddressId);
            });
        }

        public AddressResult GetAddress(Guid addressId)
        {
            return ToResult(new AddressController().GetAddress(addressId));
        }

        public AddressResult GetMemberAddress(Guid contactPrimaryKeyId, Guid addressId)
        {
            return ToResult(AddressController.GetMemberAccountAddress(GetContact(contactPrimaryKeyId), addressId));
        }

        private static CustomerContact GetContact(Guid contactPrimaryKeyId)
        {
            return CustomerContext.Current.GetContactById(contactPrimaryKeyId);
        }

        /// <summary>
        /// Saves a valid address behind the anti-forgery check; an invalid one comes back with its validation results.
        /// </summary>
        private AddressResult Save(Address address, Func<Address> save)
        {
            if (address == null)
            {
                return new AddressResult { IsSuccess = false };
            }
            if (!address.IsValid)
            {
                return new AddressResult { IsSuccess = false, Address = address, ValidateAddressResults = address.ValidationResults };
            }

            var result = new AddressResult { IsSuccess = false };
            var tokenKey = ExecuteWithAntiForgery(() => result = ToResult(save()));
            result.TokenKey = tokenKey;
            return result;
        }

        private static AddressResult ToResult(Address address)
        {
            return new AddressResult { IsSuccess = address != null, Address = address };
        }
    }
}
