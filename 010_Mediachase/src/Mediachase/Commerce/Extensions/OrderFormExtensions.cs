/*
 * Saves an address on the order group that owns an order form, matching existing addresses by
 * comparing their Name with the incoming address Id. When a match exists, the incoming contact,
 * location and phone fields are copied onto that stored address, which stays in the collection as
 * the same object. Otherwise the incoming object itself is added to the parent's address
 * collection.
 */
using Mediachase.Commerce.Orders;
using System;
using System.Linq;
using EpiIOrderAddress = EPiServer.Commerce.Order.IOrderAddress;

namespace Mediachase.Commerce.Extensions
{
    internal static class OrderFormExtensions
    {
        internal static void SaveOrderAddress(this OrderForm orderForm, EpiIOrderAddress orderAddress)
        {
            if (orderForm?.Parent == null || orderForm.Parent.OrderAddresses.Any(x => x.Name.Equals(orderAddress.Id)))
            {
                // First uses the same predicate as the check above, so when several addresses
                // share the name, only the first one is updated.
                var orderFormAddress = orderForm.Parent.OrderAddresses.First(x => x.Name.Equals(orderAddress.Id));
                orderFormAddress.FirstName = orderAddress.FirstName;
                orderFormAddress.LastName = orderAddress.LastName;
                orderFormAddress.Organization = orderAddress.Organization;
                orderFormAddress.Line1 = orderAddress.Line1;
                orderFormAddress.Line2 = orderAddress.Line2;
                orderFormAddress.City = orderAddress.City;
                orderFormAddress.CountryCode = orderAddress.CountryCode;
                orderFormAddress.CountryName = orderAddress.CountryName;
                orderFormAddress.PostalCode = orderAddress.PostalCode;
                orderFormAddress.RegionCode = orderAddress.RegionCode;
                orderFormAddress.RegionName = orderAddress.RegionName;
                orderFormAddress.DaytimePhoneNumber = orderAddress.DaytimePhoneNumber;
                orderFormAddress.EveningPhoneNumber = orderAddress.EveningPhoneNumber;
                orderFormAddress.FaxNumber = orderAddress.FaxNumber;
                orderFormAddress.Email = orderAddress.Email;
            }
            else
            {
                // The collection takes OrderAddress instances, so any other IOrderAddress
                // implementation is rejected with NotSupportedException instead of being
                // converted.
                var address = orderAddress as OrderAddress;
                if (address == null)
                {
                    throw new NotSupportedException(
                        $"Only order addresses of type '{typeof(OrderAddress).FullName}' is supported. Current type: '{orderAddress.GetType().FullName}'");
                }

                orderForm.Parent.OrderAddresses.Add(address);
            }
        }
    }
}
