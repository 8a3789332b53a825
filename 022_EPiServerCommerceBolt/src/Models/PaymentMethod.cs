using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    /// <summary>
    /// A card saved on the shopper's account; only its last digits and network are shown.
    /// </summary>
    public class PaymentMethod
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("last4")]
        public string LastFour { get; set; }
        [JsonPropertyName("network")]
        public string Network { get; set; }
        [JsonIgnore]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// A card to save on the account, given by the token the card form returned.
    /// </summary>
    public class CreatePaymentMethod
    {
        [JsonPropertyName("token")]
        public string Token { get; set; }
        [JsonPropertyName("last4")]
        public string LastFour { get; set; }
        [JsonPropertyName("network")]
        public string Network { get; set; }
        [JsonPropertyName("billing_address")]
        public CreateAddress BillingAddress { get; set; }
    }

    /// <summary>
    /// A newly entered card sent with an authorization.
    /// </summary>
    public class CreditCard
    {
        [JsonPropertyName("token")]
        public string Token { get; set; }
        [JsonPropertyName("last4")]
        public string LastFour { get; set; }
        [JsonPropertyName("network")]
        public string Network { get; set; }
        [JsonPropertyName("billing_address")]
        public CreateAddress BillingAddress { get; set; }
    }

    /// <summary>
    /// The card a transaction was paid from or to, as the service shows it.
    /// </summary>
    public class CreditCardView
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("last4")]
        public string LastFour { get; set; }
        [JsonPropertyName("network")]
        public string Network { get; set; }
    }

    /// <summary>
    /// The OAuth token the code exchange returns.
    /// </summary>
    public class Token
    {
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }
        [JsonPropertyName("token_type")]
        public string TokenType { get; set; }
        [JsonPropertyName("expires_in")]
        public long ExpiresIn { get; set; }
        [JsonPropertyName("scope")]
        public string Scope { get; set; }
        [JsonIgnore]
        public string ErrorMessage { get; set; }
    }
}
