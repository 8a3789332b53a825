using EPiServer.ServiceLocation;

namespace Mediachase.DataProvider
{
    /// <summary>
    /// Data options.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class DataOptions
    {
        /// <summary>
        /// Gets or sets the command timeout (seconds) of queries that can touch many rows; 0 waits without limit.
        /// </summary>
        public int LongQueryExecutionTimeOut { get; set; }
    }
}
