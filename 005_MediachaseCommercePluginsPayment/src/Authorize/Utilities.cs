/*
 * Static helpers that prepare order data for Authorize.Net. They map an order address to the SDK
 * address type, convert money into a target currency, and cut text to a maximum length.
 */
using System;
using EPiServer;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Plugins.Payment;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Orders.Exceptions;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce;
using Address = AuthorizeNet.Address;
using AuthorizeNet;

namespace Mediachase.Commerce.Plugins.Payment.Authorize
{
    internal class Utilities
    {
        public static Address ToAuthorizeNetAddress(IOrderAddress orderAddress)
        {
            var orderStateAddress = orderAddress as OrderAddress;
            // A concrete OrderAddress supplies State. Any other IOrderAddress falls back to
            // RegionName, and then to RegionCode when RegionName is null.
            string state = orderStateAddress != null ? orderStateAddress.State : orderAddress.RegionName ?? orderAddress.RegionCode;

            return new Address
            {
                ID = orderAddress.Id,
                First = orderAddress.FirstName,
                Last = orderAddress.LastName,
                Company = orderAddress.Organization,
                Street = orderAddress.Line1,
                City = orderAddress.City,
                Zip = orderAddress.PostalCode,
                Country = orderAddress.CountryName,
                Phone = orderAddress.DaytimePhoneNumber,
                Fax = orderAddress.FaxNumber,
                State = state
            };
        }

        public static decimal ConvertMoney(Money currentMoney, Currency toCurrency)
        {
            // No conversion happens when either currency is empty or both currencies match. For
            // example, 10 USD to USD returns 10 unchanged.
            if (currentMoney.Currency.IsEmpty || toCurrency.IsEmpty || currentMoney.Currency == toCurrency)
            {
                return currentMoney.Amount;
            }
            var convertedMoney = CurrencyFormatter.ConvertCurrency(currentMoney, toCurrency);

            // If the result comes back in a currency other than the target, it is treated as a
            // missing conversion rate and raised as a configuration error instead of returning an
            // amount in the wrong currency.
            if (!convertedMoney.Currency.Equals(toCurrency))
            {
                throw new PaymentException(PaymentException.ErrorType.ConfigurationError, "",
                    "Couldn't convert " + currentMoney.Currency.CurrencyCode + " to " + toCurrency.CurrencyCode +
                    ". Please check that the rate for conversion is set.");
            }

            return convertedMoney.Amount;
        }

        public static string StripPreviewText(string source, int maxLength)
        {
            if (String.IsNullOrEmpty(source))
                return String.Empty;

            // Null or empty input gives an empty string, and longer text is cut to maxLength. For
            // example, "Checkout" with maxLength 5 gives "Check".
            return source.Length <= maxLength ? source : source.Substring(0, maxLength);
        }
    }
}
