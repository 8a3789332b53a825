namespace Mediachase.Commerce.Core
{
    /// <summary>
    /// The application cache options.
    /// </summary>
    public class ApplicationCacheOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use cache.
        /// </summary>
        public bool Enabled { get; set; } = true;
    }
}
