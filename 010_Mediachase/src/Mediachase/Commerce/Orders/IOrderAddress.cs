namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Provides functionality used for order addresses.
    /// </summary>
    public interface IOrderAddress
    {
        /// <summary>
        /// Gets and sets the order address ID.
        /// </summary>
        /// <value>The order address ID.</value>
        string Id { get; set; }

        /// <summary>
        /// Gets the first name.
        /// </summary>
        /// <value>The first name.</value>
        string FirstName { get; }

        /// <summary>
        /// Gets the last name.
        /// </summary>
        /// <value>The last name.</value>
        string LastName { get; }

        /// <summary>
        /// Gets the organization.
        /// </summary>
        /// <value>The organization.</value>
        string Organization { get; }

        /// <summary>
        /// Gets the first line of the street address.
        /// </summary>
        /// <value>The street address first line.</value>
        string Line1 { get; }

        /// <summary>
        /// Gets the second line of the street address.
        /// </summary>
        /// <value>The street address second line.</value>
        string Line2 { get; }

        /// <summary>
        /// Gets the city.
        /// </summary>
        /// <value>The city.</value>
        string City { get; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        string State { get; }

        /// <summary>
        /// Gets the country code.
        /// </summary>
        /// <value>The country code.</value>
        string CountryCode { get; }

        /// <summary>
        /// Gets the country name.
        /// </summary>
        /// <value>The name of the country.</value>
        string CountryName { get; }

        /// <summary>
        /// Gets the postal code.
        /// </summary>
        /// <value>The postal code.</value>
        string PostalCode { get; }

        /// <summary>
        /// Gets the region code.
        /// </summary>
        /// <value>The region code.</value>
        string RegionCode { get; }

        /// <summary>
        /// Gets the name of the region.
        /// </summary>
        /// <value>The name of the region.</value>
        string RegionName { get; }

        /// <summary>
        /// Gets the daytime phone number.
        /// </summary>
        /// <value>The daytime phone number.</value>
        string DaytimePhoneNumber { get; }

        /// <summary>
        /// Gets the evening phone number.
        /// </summary>
        /// <value>The evening phone number.</value>
        string EveningPhoneNumber { get; }

        /// <summary>
        /// Gets the fax number.
        /// </summary>
        /// <value>The fax number.</value>
        string FaxNumber { get; }

        /// <summary>
        /// Gets the email address.
        /// </summary>
        /// <value>The email address.</value>
        string Email { get; }
    }
}
