/*
 * Request body for authorizing with a card already saved to the account. It names that card by
 * CreditCardId instead of sending card data, and its other fields mirror the new-card request.
 */
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    public class AuthorizeSavedCard
    {
        [JsonPropertyName("auto_capture")]
        public bool AutoCapture { get; set; }
        [JsonPropertyName("cart")]
        public Cart Cart { get; set; }
        [JsonPropertyName("consumer_id")]
        public string ConsumerId { get; set; }
        /// <summary>
        /// Identifies the stored card to charge.
        /// </summary>
        [JsonPropertyName("credit_card_id")]
        public string CreditCardId { get; set; }
        [JsonPropertyName("division_id")]
        public string DivisionId { get; set; }
        [JsonPropertyName("processing_initiator")]
        public string ProcessingInitiator { get; set; }
        [JsonPropertyName("previous_transaction_id")]
        public string PreviousTansactionId { get; set; }
        /// <summary>
        /// Typed as Address, whereas the new-card request uses CreateAddress.
        /// </summary>
        [JsonPropertyName("shipping_address")]
        public Address ShippingAddress { get; set; }
        [JsonPropertyName("source")]
        public string Source { get; set; }
        [JsonPropertyName("user_identifier")]
        public UserIdentifier UserIdentifier { get; set; }
        [JsonPropertyName("user_identity")]
        public UserIdentity UserIdentity { get; set; }
    }
}
