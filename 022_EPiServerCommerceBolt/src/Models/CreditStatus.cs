/*
 * Wraps a single status string under the JSON name "status".
 */
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    public class CreditStatus
    {
        [JsonPropertyName("status")]
        public string Status { get; set; }
    }
}
