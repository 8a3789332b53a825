/*
 * Builds one-line, comma-separated text from an order address and copies an address into another
 * order group. The formatter adds only non-empty parts in a fixed order, optionally starting with
 * names and ending with phone numbers. The cloner adds a new address through the group's address
 * collection and copies the fields onto it.
 */
using System;
using System.Text;

namespace Mediachase.Commerce.Orders
{
	public class OrderAddressHelper
	{
		/// <summary>
		/// Shorthand that leaves out names and phone numbers.
		/// </summary>
		public static string GetAddressString(OrderAddress address)
		{
			return GetAddressString(address, false, false);
		}

		public static string GetAddressString(OrderAddress address, bool includeNames, bool includePhones)
		{
			// A null address gives an empty string instead of throwing.
			if (address == null)
				return string.Empty;

			StringBuilder addressHolder = new StringBuilder();

			//Adding Names
			if (includeNames)
			{
				addressHolder.AppendFormat("{0} {1}, ", address.FirstName, address.LastName);

                if (!String.IsNullOrEmpty(address.Organization))
                {
                    addressHolder.AppendFormat("{0}, ", address.Organization);
                }
            }


            // Each later part is prefixed with a comma, so Line1 "1 Main St", City "Springfield"
            // and PostalCode "12345" give "1 Main St, Springfield, 12345".
            if (!String.IsNullOrEmpty(address.Line1))
            {
                addressHolder.AppendFormat("{0}", address.Line1);
            }

            if (!String.IsNullOrEmpty(address.Line2))
            {
                addressHolder.AppendFormat(", {0}", address.Line2);
            }

            if (!String.IsNullOrEmpty(address.City))
            {
                addressHolder.AppendFormat(", {0}", address.City);
            }

            // Only one region value is written: State if set, then RegionName, then RegionCode.
            if (!String.IsNullOrEmpty(address.State))
            {
                addressHolder.AppendFormat(", {0}", address.State);
            }
            else if (!String.IsNullOrEmpty(address.RegionName))
            {
                addressHolder.AppendFormat(", {0}", address.RegionName);
            }
            else if (!String.IsNullOrEmpty(address.RegionCode))
            {
                addressHolder.AppendFormat(", {0}", address.RegionCode);
            }

            if (!String.IsNullOrEmpty(address.PostalCode))
            {
                addressHolder.AppendFormat(", {0}", address.PostalCode);
            }

            // In the same way, the country name is preferred to the country code.
            if (!String.IsNullOrEmpty(address.CountryName))
            {
                addressHolder.AppendFormat(", {0}", address.CountryName);
            }
            else if (!String.IsNullOrEmpty(address.CountryCode))
            {
                addressHolder.AppendFormat(", {0}", address.CountryCode);
            }


            // Phone and fax numbers follow the country, each only when it is non-empty.
            if (includePhones)
			{
				if(!string.IsNullOrEmpty(address.DaytimePhoneNumber))
					addressHolder.AppendFormat(", {0}", address.DaytimePhoneNumber);

                if (!String.IsNullOrEmpty(address.EveningPhoneNumber))
                {
                    addressHolder.AppendFormat(", {0}", address.EveningPhoneNumber);
                }

                if (!string.IsNullOrEmpty(address.FaxNumber))
					addressHolder.AppendFormat(", {0}", address.FaxNumber);
			}

			return addressHolder.ToString();
		}
        /// <summary>
        /// Clones an Order Address into the given OrderGroup
        /// </summary>
        public static OrderAddress Clone(OrderGroup og, OrderAddress srcAddress)
        {
            // Returns null without adding anything when either argument is null.
            if ( og == null || srcAddress == null ) 
            {
                return null;
            }
            
            //generate name
            int nameMaxLength = Math.Min(srcAddress.Name.Length, 20);
            // AddNew already puts the address into the collection and sets OrderGroupId from the
            // collection's Parent, or 0 when there is none.
            OrderAddress newAddress = og.OrderAddresses.AddNew();
            // The name keeps at most the first 20 characters of the source name and then adds a
            // 36-character GUID. For example, "Home" becomes "Home" plus the GUID, and a
            // 30-character name is cut to 20 characters first.
            newAddress.Name = srcAddress.Name.Substring(0, nameMaxLength) + Guid.NewGuid().ToString();
            
            newAddress.FirstName = srcAddress.FirstName;
            newAddress.LastName = srcAddress.LastName;
            newAddress.Organization = srcAddress.Organization;
            newAddress.Line1 = srcAddress.Line1;
            newAddress.Line2 = srcAddress.Line2;
            newAddress.City = srcAddress.City;
            newAddress.State = srcAddress.State;
            newAddress.RegionName = srcAddress.RegionName;
            newAddress.RegionCode = srcAddress.RegionCode;
            newAddress.CountryCode = srcAddress.CountryCode;
            newAddress.CountryName = srcAddress.CountryName;
            newAddress.PostalCode = srcAddress.PostalCode;
            newAddress.DaytimePhoneNumber = srcAddress.DaytimePhoneNumber;
            newAddress.EveningPhoneNumber = srcAddress.EveningPhoneNumber;
            newAddress.Email = srcAddress.Email;
			// Created is set to the current UTC time instead of being copied from the source.
			newAddress.Created = DateTime.UtcNow;

			return newAddress;
        }
	}
}
