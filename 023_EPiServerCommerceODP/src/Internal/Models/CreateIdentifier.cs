/*
 * Defines the JSON body for creating an identifier. Properties are written under snake_case names
 * such as "merge_confidence" and "public_read", and the two flags are serialized as JSON booleans.
 */
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.ODP.Internal.Models
{
    public class CreateIdentifier
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("merge_confidence")]
        public string MergeConfidence { get; set; }

        [JsonPropertyName("display_name")]
        public string DisplayName { get; set; }

        [JsonPropertyName("public_read")]
        public bool PublicRead { get; set; }

        [JsonPropertyName("messaging")]
        public bool Messaging { get; set; }
    }
}
