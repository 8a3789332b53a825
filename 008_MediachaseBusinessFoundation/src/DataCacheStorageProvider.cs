using System;
using System.Collections.Generic;
using System.Configuration.Provider;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Provides basic functionality of all data cache storages.
    /// </summary>
    public abstract class DataCacheStorageProvider : ProviderBase
    {
        /// <summary>
        /// Sliding expiration cache parameter key
        /// </summary>
        public const string SlidingExpirationKeyName = "slidingExpiration";

        /// <summary>
        /// Holds the sliding expiration that concrete providers read; this class does not apply it
        /// itself.
        /// </summary>
        private TimeSpan _slidingExpiration;

        /// <summary>
        /// Adds the specified cached data.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="fileDiscriptors">The file discriptors.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public abstract void Add(string category, IEnumerable<FileDescriptor> fileDiscriptors, string userId, string key, object value);

        /// <summary>
        /// Gets the value of cached data.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public abstract object GetValue(string category, string userId, string key);

        /// <summary>
        /// Removes all cached data.
        /// </summary>
        public abstract void RemoveAll();

        /// <summary>
        /// Removes by category.
        /// </summary>
        /// <param name="category">The category.</param>
        public abstract void RemoveByCategory(string category);

        /// <summary>
        /// Removes all cached data of specified user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        public abstract void RemoveByUser(string userId);

        /// <summary>
        /// Removes the specified cached item.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="key">The key.</param>
        public abstract void Remove(string category, string userId, string key);

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCacheStorageProvider"/> class.
        /// </summary>
        protected DataCacheStorageProvider()
        {
            // Default is two hours until Initialize reads a configured value.
            this.SlidingExpiration = new TimeSpan(2, 0, 0);
        }

        /// <summary>
        /// The type of slidng expiration.
        /// </summary>
        public TimeSpan SlidingExpiration
        {
            get { return _slidingExpiration; }
            set { _slidingExpiration = value; }
        }

        /// <summary>
        /// Initializes the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="config">The config.</param>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            // Call the base class's Initialize method
            base.Initialize(name, config);

            if (config == null)
                throw new ArgumentNullException("config");

            int iParameter;

            // The configured value is in seconds, so 3600 gives one hour. A missing or non-integer
            // value keeps the default.
            if (Int32.TryParse(config[SlidingExpirationKeyName], out iParameter))
                SlidingExpiration = TimeSpan.FromSeconds(iParameter);
        }
    }
}
