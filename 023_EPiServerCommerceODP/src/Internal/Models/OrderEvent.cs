/*
 * Shapes an order event for JSON serialization. Type and action are plain strings, and the nested
 * data and identifiers objects are written under "data" and "identifiers".
 */
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.ODP.Internal.Models
{
    public class OrderEvent
    {
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("action")]
        public string Action { get; set; }

        [JsonPropertyName("data")]
        public OrderEventData Data { get; set; }

        [JsonPropertyName("identifiers")]
        public OrderEventIdentifiers Identifiers { get; set; }
    }
}
