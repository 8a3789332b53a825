using System;
using System.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
	/// <summary>
	/// Represents security cache configuration element.
    /// </summary>
    [Obsolete("This setting is no longer used, Use SecurityOptions instead. Will remain at least until July 2021")]
    public class SecurityCacheElement : ConfigurationElement
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public SecurityCacheElement()
		{
		}

		/// <summary>
		/// Gets a value indicating whether [this cache is enabled].
		/// </summary>
		/// <value><c>true</c> if [this cache is enabled]; otherwise, <c>false</c>.</value>
		[ConfigurationProperty("enabled", IsRequired = true, DefaultValue = true)]
		public bool IsEnabled
		{
			get
			{
				// Reads the config value once and caches it; after a set, the config value is
				// never consulted again.
				if (!this._cacheEnabled.HasValue)
				{
					this._cacheEnabled = (bool)this["enabled"];
				}
				return this._cacheEnabled.Value;
			}
			set
			{
				this._cacheEnabled = value;
			}
		}

		[ConfigurationProperty("userCollectionTimeout", IsRequired = true)]
		public TimeSpan UserCollectionTimeout
		{
			get { return (TimeSpan)this["userCollectionTimeout"]; }
			// Stored as a TimeSpan, the type the getter reads back.
			set { this["userCollectionTimeout"] = value; }
		}

		[ConfigurationProperty("userTimeout", IsRequired = true)]
		public TimeSpan UserTimeout
		{
			get { return (TimeSpan)this["userTimeout"]; }
			set { this["userTimeout"] = value; }
		}

		#region ConfigurationElement properties & members

		/// <summary>
		/// Returning false lets the setters change values at runtime.
		/// </summary>
		public override bool IsReadOnly()
		{
			return false;
		}

		#endregion

		private System.Nullable<bool> _cacheEnabled = null;
	}
}
