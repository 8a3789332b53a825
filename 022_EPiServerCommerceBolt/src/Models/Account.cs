/*
 * Holds a shopper's account as read from JSON: whether they have a Bolt account, their profile,
 * addresses and saved payment methods. The lists start empty, so a payload that omits them leaves
 * empty lists rather than null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    public class Account
    {
        [JsonPropertyName("has_bolt_account")]
        public bool HasBoltAccount { get; set; }
        [JsonPropertyName("profile")]
        public Profile Profile { get; set; }
        [JsonPropertyName("addresses")]
        public List<Address> Addresses { get; set; } = new List<Address>();
        [JsonPropertyName("payment_methods")]
        public List<PaymentMethod> PaymentMethods { get; set; } = new List<PaymentMethod>();
        public string Token { get; set; }
        /// <summary>
        /// Ignored by the serializer, so it is only ever set in code.
        /// </summary>
        [JsonIgnore]
        public string ErrorMessage { get; set; }
    }
}
