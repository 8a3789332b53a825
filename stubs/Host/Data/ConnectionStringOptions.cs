// Stands in for the CMS host framework: a named connection string from the configuration.
namespace EPiServer.Data
{
    /// <summary>
    /// A connection string and the name it has in the configuration.
    /// </summary>
    public class ConnectionStringOptions
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the connection string.</summary>
        public string ConnectionString { get; set; }
    }
}
