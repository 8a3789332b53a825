namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// The address and contact details of a warehouse.
    /// </summary>
    public interface IWarehouseContactInformation
    {
        /// <summary>Gets the first name of the contact.</summary>
        string FirstName { get; }

        /// <summary>Gets the middle name of the contact.</summary>
        string MiddleName { get; }

        /// <summary>Gets the full name of the contact.</summary>
        string FullName { get; }

        /// <summary>Gets the last name of the contact.</summary>
        string LastName { get; }

        /// <summary>Gets the organization.</summary>
        string Organization { get; }

        /// <summary>Gets the first address line.</summary>
        string Line1 { get; }

        /// <summary>Gets the second address line.</summary>
        string Line2 { get; }

        /// <summary>Gets the city.</summary>
        string City { get; }

        /// <summary>Gets the state.</summary>
        string State { get; }

        /// <summary>Gets the country code.</summary>
        string CountryCode { get; }

        /// <summary>Gets the country name.</summary>
        string CountryName { get; }

        /// <summary>Gets the postal code.</summary>
        string PostalCode { get; }

        /// <summary>Gets the region code.</summary>
        string RegionCode { get; }

        /// <summary>Gets the region name.</summary>
        string RegionName { get; }

        /// <summary>Gets the daytime phone number.</summary>
        string DaytimePhoneNumber { get; }

        /// <summary>Gets the evening phone number.</summary>
        string EveningPhoneNumber { get; }

        /// <summary>Gets the fax number.</summary>
        string FaxNumber { get; }

        /// <summary>Gets the e-mail address.</summary>
        string Email { get; }
    }
}
