/*
 * Settings bound from the Commerce configuration section; key and secret default to empty strings,
 * while the URL and default model have preset values.
 */
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog
{

    [Options(ConfigurationSection = "Commerce")]
    public class OptiGPTOptions
    {
        public string OptiAIKey { get; set; } = string.Empty;
        public string OptiAISecret { get; set; } = string.Empty;
        public string OptiAIUrl { get; set; } = "https://ai.example/";
        public string OptiAIDefaultModel { get; set; } = "gpt-35";
    }
}
