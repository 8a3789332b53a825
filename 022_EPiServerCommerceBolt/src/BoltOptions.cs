using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Bolt
{
    /// <summary>
    /// The merchant's keys and the environment that <see cref="ApiService"/> calls, bound from the
    /// "Commerce" configuration section.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class BoltOptions
    {
        public EnvironmentType EnvironmentType { get; set; }

        public string PublishableKey { get; set; }

        public string ApiKey { get; set; }

        /// <summary>
        /// Optional; when set, requests go to this address instead of the environment's host.
        /// </summary>
        public string BaseUrl { get; set; }
    }
}
