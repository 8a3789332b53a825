using System.Text.Json.Serialization;

namespace EPiServer.Commerce.ODP.Internal.Models
{
    /// <summary>
    /// One field of a platform object, as the schema read returns it; only the name is used.
    /// </summary>
    public class SchemaObjectField
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// JSON body for adding a field to a platform object.
    /// </summary>
    public class SchemaObjectCreateField
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("display_name")]
        public string DisplayName { get; set; }

        /// <summary>
        /// The field's type, such as "string", "number" or "boolean".
        /// </summary>
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }
    }
}
