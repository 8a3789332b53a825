/*
 * Holds an order address in memory as plain settable text fields, with no change tracking. The
 * default constructor starts with an empty property table. The copying constructor takes every
 * field from another address and builds its own property table, so adding or removing keys later
 * does not touch the source.
 */
using EPiServer.Commerce.Storage;
using System.Collections;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// A cache aside a DAL specific implementation record.
    /// The class is optimized for easy change detection by overriding set of every property.
    /// </summary>
    public class InMemoryOrderAddress : IOrderAddress, IExtendedProperties
    {
        /// <summary>
        /// Initializes a new record of <see cref="InMemoryOrderAddress"/>
        /// </summary>
        public InMemoryOrderAddress()
        {
            Properties = new Hashtable();
        }

        /// <summary>
        /// The source address must not be null, because its members are read directly.
        /// </summary>
        public InMemoryOrderAddress(IOrderAddress address)
        {
            City = address.City;
            CountryCode = address.CountryCode;
            CountryName = address.CountryName;
            DaytimePhoneNumber = address.DaytimePhoneNumber;
            Email = address.Email;
            EveningPhoneNumber = address.EveningPhoneNumber;
            FaxNumber = address.FaxNumber;
            FirstName = address.FirstName;
            Id = address.Id;
            LastName = address.LastName;
            Line1 = address.Line1;
            Line2 = address.Line2;
            Organization = address.Organization;
            PostalCode = address.PostalCode;
            RegionCode = address.RegionCode;
            RegionName = address.RegionName;
            // The source's entries are copied into a new table, and a null table on the source
            // becomes an empty one. The values themselves are the same objects as in the source.
            Properties = new Hashtable(address.Properties ?? new Hashtable());
        }

        public string City { get; set; }

        public string CountryCode { get; set; }

        public string CountryName { get; set; }

        public string DaytimePhoneNumber { get; set; }

        public string Email { get; set; }

        public string EveningPhoneNumber { get; set; }

        public string FaxNumber { get; set; }

        public string FirstName { get; set; }

        /// <summary>
        /// The id is copied as it is; nothing here checks that it is unique or present.
        /// </summary>
        public string Id { get; set; }

        public string LastName { get; set; }

        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string Organization { get; set; }

        public string PostalCode { get; set; }

        public Hashtable Properties { get; }

        public string RegionCode { get; set; }

        public string RegionName { get; set; }
    }
}
