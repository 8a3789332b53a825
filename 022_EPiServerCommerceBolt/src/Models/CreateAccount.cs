/*
 * Request body for creating an account, holding the new profile, addresses and payment methods.
 * Both lists start empty, so they serialize as empty arrays when nothing is added.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    public class CreateAccount
    {
        [JsonPropertyName("profile")]
        public CreateProfile Profile { get; set; }
        [JsonPropertyName("addresses")]
        public List<CreateAddress> Addresses { get; set; } = new List<CreateAddress>();
        [JsonPropertyName("payment_methods")]
        public List<CreatePaymentMethod> PaymentMethods { get; set; } = new List<CreatePaymentMethod>();
    }
}
