using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    /// <summary>
    /// An address kept on the shopper's account, as the address calls send and return it.
    /// </summary>
    public class Address
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("first_name")]
        public string FirstName { get; set; }
        [JsonPropertyName("last_name")]
        public string LastName { get; set; }
        [JsonPropertyName("street_address1")]
        public string StreetAddress1 { get; set; }
        [JsonPropertyName("locality")]
        public string Locality { get; set; }
        [JsonPropertyName("postal_code")]
        public string PostalCode { get; set; }
        [JsonPropertyName("country_code")]
        public string CountryCode { get; set; }
        [JsonIgnore]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// A new address, which has no id until the service keeps it.
    /// </summary>
    public class CreateAddress
    {
        [JsonPropertyName("first_name")]
        public string FirstName { get; set; }
        [JsonPropertyName("last_name")]
        public string LastName { get; set; }
        [JsonPropertyName("street_address1")]
        public string StreetAddress1 { get; set; }
        [JsonPropertyName("locality")]
        public string Locality { get; set; }
        [JsonPropertyName("postal_code")]
        public string PostalCode { get; set; }
        [JsonPropertyName("country_code")]
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// The shopper's name and contact details on the account.
    /// </summary>
    public class Profile
    {
        [JsonPropertyName("first_name")]
        public string FirstName { get; set; }
        [JsonPropertyName("last_name")]
        public string LastName { get; set; }
        [JsonPropertyName("email")]
        public string Email { get; set; }
    }

    /// <summary>
    /// The profile of an account being created.
    /// </summary>
    public class CreateProfile
    {
        [JsonPropertyName("first_name")]
        public string FirstName { get; set; }
        [JsonPropertyName("last_name")]
        public string LastName { get; set; }
        [JsonPropertyName("email")]
        public string Email { get; set; }
    }
}
