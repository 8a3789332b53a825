/*
 * Holds an order event's payload for JSON: a timestamp string under "ts" and the nested order
 * object.
 */
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.ODP.Internal.Models
{
    public class OrderEventData
    {
        [JsonPropertyName("ts")]
        public string Ts { get; set; }

        [JsonPropertyName("order")]
        public OrderEventDataOrder Order { get; set; }
    }
}
