/*
 * Carries a rejection reason code and its description, mapped to snake_case JSON names.
 */
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    public class AuthRejection
    {
        [JsonPropertyName("reason_code")]
        public string ReasonCode { get; set; }
        [JsonPropertyName("reason_description")]
        public string ReasonDescription { get; set; }
    }
}
