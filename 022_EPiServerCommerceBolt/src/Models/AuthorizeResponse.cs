/*
 * Result of an authorization call: the order number, redirect URL and transaction, as read from
 * JSON.
 */
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    public class AuthorizeResponse
    {
        [JsonPropertyName("is_verified_device_saved")]
        public bool IsVerifiedDeviceSaved { get; set; }
        [JsonPropertyName("order_number")]
        public string OrderNumber { get; set; }
        [JsonPropertyName("redirect_url")]
        public string RedirectUrl { get; set; }
        [JsonPropertyName("transaction")]
        public Transaction Transaction { get; set; }
        /// <summary>
        /// Ignored by the serializer, so it is only set in code and never filled from the response
        /// body.
        /// </summary>
        [JsonIgnore]
        public string ErrorMessage { get; set; }
    }
}
