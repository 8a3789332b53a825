/*
 * Stores a warehouse's contact and postal details in sixteen string fields and uses the same
 * freeze-in-place pattern as the warehouse record. Each setter calls ThrowIfReadOnly before
 * writing, MakeReadOnly sets the flag, and CreateWritableClone returns a fresh writable copy
 * through the copy constructor. The conversion methods copy the address fields into a new
 * OrderAddress or CustomerAddress. The IsSameAddress overloads compare this contact with either of
 * those types field by field, treating null and empty as equal and ignoring case. Both
 * constructors fill every field, so a new instance holds no nulls until a setter is given one.
 */
using System;
using EPiServer.Data;
using EPiServer.Data.Entity;

using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Customers;

namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// The object that encapsulates Warehouse Contact info data.
    /// </summary>
    public class WarehouseContactInformation : IWarehouseContactInformation, IReadOnly<IWarehouseContactInformation>, IReadOnly
    {
        private string _firstName;
        private string _lastName;
        private string _organization;
        private string _line1;
        private string _line2;
        private string _city;
        private string _state;
        private string _countryCode;
        private string _countryName;
        private string _postalCode;
        private string _regionCode;
        private string _regionName;
        private string _daytimePhoneNumber;
        private string _eveningPhoneNumber;
        private string _faxNumber;
        private string _email;

        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                // As in every setter in this class, the check runs before the field write, so a
                // rejected write leaves the old value in place.
                ThrowIfReadOnly();
                _firstName = value;
            }
        }

        /// <summary>
        /// Not backed by a field and always empty, so it is not stored, not copied by the copy
        /// constructor and not passed on by the conversion methods.
        /// </summary>
        public string MiddleName => string.Empty;

        /// <summary>
        /// Placeholder 0 takes FirstName and placeholder 1 takes LastName, in the order FullName
        /// passes them.
        /// </summary>
        protected const string FullNameFormatString = "{0} {1}";

        /// <summary>
        /// Joins first and last name with one space: "Ann" and "Lee" give "Ann Lee". With both
        /// empty, as after the default constructor, the result is a single space; Organization
        /// plays no part.
        /// </summary>
        public string FullName => string.Format(FullNameFormatString, FirstName, LastName);

        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                ThrowIfReadOnly();
                _lastName = value;
            }
        }

        public string Organization
        {
            get
            {
                return _organization;
            }
            set
            {
                ThrowIfReadOnly();
                _organization = value;
            }
        }

        public string Line1
        {
            get
            {
                return _line1;
            }
            set
            {
                ThrowIfReadOnly();
                _line1 = value;
            }
        }

        public string Line2
        {
            get
            {
                return _line2;
            }
            set
            {
                ThrowIfReadOnly();
                _line2 = value;
            }
        }

        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                ThrowIfReadOnly();
                _city = value;
            }
        }

        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                ThrowIfReadOnly();
                _state = value;
            }
        }

        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                ThrowIfReadOnly();
                _countryCode = value;
            }
        }

        public string CountryName
        {
            get
            {
                return _countryName;
            }
            set
            {
                ThrowIfReadOnly();
                _countryName = value;
            }
        }

        public string PostalCode
        {
            get
            {
                return _postalCode;
            }
            set
            {
                ThrowIfReadOnly();
                _postalCode = value;
            }
        }

        public string RegionCode
        {
            get
            {
                return _regionCode;
            }
            set
            {
                ThrowIfReadOnly();
                _regionCode = value;
            }
        }

        public string RegionName
        {
            get
            {
                return _regionName;
            }
            set
            {
                ThrowIfReadOnly();
                _regionName = value;
            }
        }

        public string DaytimePhoneNumber
        {
            get
            {
                return _daytimePhoneNumber;
            }
            set
            {
                ThrowIfReadOnly();
                _daytimePhoneNumber = value;
            }
        }

        public string EveningPhoneNumber
        {
            get
            {
                return _eveningPhoneNumber;
            }
            set
            {
                ThrowIfReadOnly();
                _eveningPhoneNumber = value;
            }
        }

        public string FaxNumber
        {
            get
            {
                return _faxNumber;
            }
            set
            {
                ThrowIfReadOnly();
                _faxNumber = value;
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                ThrowIfReadOnly();
                _email = value;
            }
        }

        /// <summary>
        /// Defaults to false, so the constructors can write through the guarded setters; only
        /// MakeReadOnly changes it.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        public WarehouseContactInformation()
        {
            // The chained assignment runs right to left through every setter, so all sixteen
            // fields end up as empty strings rather than null.
            FirstName = LastName = Organization = Line1 = Line2 = City = State = CountryCode = CountryName = PostalCode = RegionCode = RegionName = DaytimePhoneNumber = EveningPhoneNumber = FaxNumber = Email = string.Empty;
        }

        public WarehouseContactInformation(IWarehouseContactInformation copyFrom)
        {
            // A null source gives the same all-empty contact as the default constructor instead of
            // throwing, which is what Warehouse's copy constructor receives when its source has no
            // contact information.
            if (copyFrom == null)
            {
                FirstName = LastName = Organization = Line1 = Line2 = City = State = CountryCode = CountryName = PostalCode = RegionCode = RegionName = DaytimePhoneNumber = EveningPhoneNumber = FaxNumber = Email = string.Empty;
            }
            else
            {
                // Copies all sixteen stored fields one to one; the copy starts writable whatever
                // the source's state, because IsReadOnly is not copied.
                FirstName = copyFrom.FirstName;
                LastName = copyFrom.LastName;
                Organization = copyFrom.Organization;
                Line1 = copyFrom.Line1;
                Line2 = copyFrom.Line2;
                City = copyFrom.City;
                State = copyFrom.State;
                CountryCode = copyFrom.CountryCode;
                CountryName = copyFrom.CountryName;
                PostalCode = copyFrom.PostalCode;
                RegionCode = copyFrom.RegionCode;
                RegionName = copyFrom.RegionName;
                DaytimePhoneNumber = copyFrom.DaytimePhoneNumber;
                EveningPhoneNumber = copyFrom.EveningPhoneNumber;
                FaxNumber = copyFrom.FaxNumber;
                Email = copyFrom.Email;
            }
        }

        #region transformation to OrderAddress, CustomerAddress, etc
        /// <summary>
        /// Builds a new OrderAddress from fourteen of the fields; Organization and FaxNumber are
        /// not set on the result.
        /// </summary>
        public OrderAddress ToOrderAddress()
        {
            return new OrderAddress
            {
                City = City,
                CountryCode = CountryCode,
                CountryName = CountryName,
                DaytimePhoneNumber = DaytimePhoneNumber,
                Email = Email,
                EveningPhoneNumber = EveningPhoneNumber,
                FirstName = FirstName,
                LastName = LastName,
                Line1 = Line1,
                Line2 = Line2,
                PostalCode = PostalCode,
                RegionName = RegionName,
                RegionCode = RegionCode,
                State = State
            };
        }

        public CustomerAddress ToCustomerAddress()
        {
            // Starts from the object CustomerAddress.CreateForApplication returns and overwrites
            // the same fourteen fields as ToOrderAddress, leaving that object's Organization and
            // FaxNumber as they were.
            CustomerAddress address = CustomerAddress.CreateForApplication();
            address.City = City;
            address.CountryCode = CountryCode;
            address.CountryName = CountryName;
            address.DaytimePhoneNumber = DaytimePhoneNumber;
            address.Email = Email;
            address.EveningPhoneNumber = EveningPhoneNumber;
            address.FirstName = FirstName;
            address.LastName = LastName;
            address.Line1 = Line1;
            address.Line2 = Line2;
            address.PostalCode = PostalCode;
            address.RegionName = RegionName;
            address.RegionCode = RegionCode;
            address.State = State;

            return address;
        }

        #endregion

        #region misc
        /// <summary>
        /// Determines whether address is same as specified one.
        /// </summary>
        /// <param name="address">The address to compare to.</param>
        /// <returns>
        /// 	<c>true</c> if the specified address is same; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSameAddress(OrderAddress address)
        {
            // Returns false for a null address. Otherwise the result is the && chain of
            // AddressStringsEqual over thirteen fields, which stops at the first mismatch.
            // PostalCode, Email and FaxNumber are not compared, so contacts that differ only in
            // those count as the same address. Organization is compared even though ToOrderAddress
            // does not copy it.
            bool result = false;
            if (this == null && address == null)
                result = true;
            else if (this == null && address != null)
                result = false;
            else if (this != null && address == null)
                result = false;
            else if (this != null && address != null)
                result = AddressStringsEqual(City, address.City) &&
                    AddressStringsEqual(CountryCode, address.CountryCode) &&
                    AddressStringsEqual(CountryName, address.CountryName) &&
                    AddressStringsEqual(DaytimePhoneNumber, address.DaytimePhoneNumber) &&
                    AddressStringsEqual(EveningPhoneNumber, address.EveningPhoneNumber) &&
                    AddressStringsEqual(FirstName, address.FirstName) &&
                    AddressStringsEqual(LastName, address.LastName) &&
                    AddressStringsEqual(Line1, address.Line1) &&
                    AddressStringsEqual(Line2, address.Line2) &&
                    AddressStringsEqual(Organization, address.Organization) &&
                    AddressStringsEqual(RegionCode, address.RegionCode) &&
                    AddressStringsEqual(RegionName, address.RegionName) &&
                    AddressStringsEqual(State, address.State);

            return result;
        }

        public bool IsSameAddress(CustomerAddress address)
        {
            // Same rules and the same thirteen fields as the OrderAddress overload, so a change to
            // the compared fields must be made in both.
            bool result = false;
            if (this == null && address == null)
                result = true;
            else if (this == null && address != null)
                result = false;
            else if (this != null && address == null)
                result = false;
            else if (this != null && address != null)
                result = AddressStringsEqual(City, address.City) &&
                    AddressStringsEqual(CountryCode, address.CountryCode) &&
                    AddressStringsEqual(CountryName, address.CountryName) &&
                    AddressStringsEqual(DaytimePhoneNumber, address.DaytimePhoneNumber) &&
                    AddressStringsEqual(EveningPhoneNumber, address.EveningPhoneNumber) &&
                    AddressStringsEqual(FirstName, address.FirstName) &&
                    AddressStringsEqual(LastName, address.LastName) &&
                    AddressStringsEqual(Line1, address.Line1) &&
                    AddressStringsEqual(Line2, address.Line2) &&
                    AddressStringsEqual(Organization, address.Organization) &&
                    AddressStringsEqual(RegionCode, address.RegionCode) &&
                    AddressStringsEqual(RegionName, address.RegionName) &&
                    AddressStringsEqual(State, address.State);

            return result;
        }

        private bool AddressStringsEqual(string str1, string str2)
        {
            // Null and empty count as equal, and the ordinal case-insensitive compare decides the
            // rest. "Oslo" against "OSLO" gives true and null against "" gives true. "" against "
            // " gives false, since whitespace is neither trimmed nor treated as empty, and null
            // against "Oslo" gives false because the compare orders null before any string.
            return (string.IsNullOrEmpty(str1) && string.IsNullOrEmpty(str2)) || String.Compare(str1, str2, StringComparison.OrdinalIgnoreCase) == 0;
        }
        #endregion

        #region IReadOnly
        /// <summary>
        /// Returns a writable copy of all sixteen fields, so changes can be made after MakeReadOnly
        /// without touching the frozen instance.
        /// </summary>
        public IWarehouseContactInformation CreateWritableClone()
        {
            return new WarehouseContactInformation(this);
        }

        public void MakeReadOnly()
        {
            // Only the flag changes, since this class holds no nested objects to freeze, and no
            // member resets it.
            IsReadOnly = true;
        }

        /// <summary>
        /// Explicit non-generic member that forwards to the typed clone, so both interface paths
        /// return the same kind of copy.
        /// </summary>
        object IReadOnly.CreateWritableClone()
        {
            return CreateWritableClone();
        }

        /// <summary>
        /// Shared guard for all sixteen setters; it hands this instance to
        /// Validator.ValidateNotReadOnly.
        /// </summary>
        private void ThrowIfReadOnly()
        {
            Validator.ValidateNotReadOnly(this);
        }
        #endregion
    }
}
