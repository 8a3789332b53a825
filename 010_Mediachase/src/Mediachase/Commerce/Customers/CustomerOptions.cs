using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// Customer configuration option class
    /// </summary>
    [OptionsAttribute(ConfigurationSection = "Commerce")]
    public class CustomerOptions
    {
        #region Auto/Demo

        /// <summary>
        /// Gets or sets the if initializing database occurs automatically.
        /// </summary>
        /// <value>
        /// If <c>true</c> set up <see cref="Database.InitializeDatabase"/> automatically.
        /// </value>
        public bool AutoInstall { get; set; } = true;

        /// <summary>
        /// Gets or sets if initializing demo data occurs automatically
        /// </summary>
        /// <value>
        ///   If <c>true</c> call <see cref="Database.InitializeDatabase"/> with demo data.
        /// </value>
        /// <remarks>
        /// if AutoInitialize is true, it initialize with SchemaInfo.Current demo data while app starting also.
        /// </remarks>
        public bool DemoInstall { get; set; } = true;

        #endregion

        /// <summary>
        /// Gets or sets the cache options.
        /// </summary>
        /// <value>The cache options.</value>
        public CustomerCacheOptions Cache { get; set; } = new CustomerCacheOptions();
    }
}
