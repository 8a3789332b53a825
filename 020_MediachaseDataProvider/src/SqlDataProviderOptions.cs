using EPiServer.ServiceLocation;

namespace Mediachase.Data.Provider
{        
    /// <summary>
    /// Sql data provider options.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class SqlDataProviderOptions
    {
        /// <summary>
        /// Gets or sets the data provider command timeout(Seconds)
        /// </summary>
        public int CommandTimeOut { get; set; } = -1;
    }
}
