/*
 * Carries a customer as a JSON object whose "attributes" map holds values of any type, each under
 * its own key.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.ODP.Internal.Models
{
    public class Customer
    {
        [JsonPropertyName("attributes")]
        public Dictionary<string, object> Attributes { get; set; }
    }
}
