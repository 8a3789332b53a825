/*
 * Request body for authorizing a payment with a new card, mapping each property to its snake_case
 * JSON name. It bundles the cart, the card, the shipping address and the shopper's identity. It
 * also carries flags for auto-capture and for creating a Bolt account.
 */
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    public class Authorize
    {
        [JsonPropertyName("auto_capture")]
        public bool AutoCapture { get; set; }
        [JsonPropertyName("cart")]
        public Cart Cart { get; set; }
        [JsonPropertyName("consumer_id")]
        public string ConsumerId { get; set; }
        [JsonPropertyName("create_bolt_account")]
        public bool CreateBoltAccount { get; set; }
        [JsonPropertyName("credit_card")]
        public CreditCard CreditCard { get; set; }
        [JsonPropertyName("division_id")]
        public string DivisionId { get; set; }
        [JsonPropertyName("order_token")]
        public string OrderToken { get; set; }
        [JsonPropertyName("previous_transaction_id")]
        public string PreviousTansactionId { get; set; }
        [JsonPropertyName("processing_initiator")]
        public string ProcessingInitiator { get; set; }
        /// <summary>
        /// Typed as CreateAddress here, while the saved-card request takes an Address.
        /// </summary>
        [JsonPropertyName("shipping_address")]
        public CreateAddress ShippingAddress { get; set; }
        [JsonPropertyName("source")]
        public string Source { get; set; }
        [JsonPropertyName("user_identifier")]
        public UserIdentifier UserIdentifier { get; set; }
        [JsonPropertyName("user_identity")]
        public UserIdentity UserIdentity { get; set; }
    }
}
