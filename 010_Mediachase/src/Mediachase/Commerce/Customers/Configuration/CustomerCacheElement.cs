using System;
using System.Configuration;
using Mediachase.Commerce.Customers;

namespace Mediachase.Commerce.Customers.Configuration
{
	/// <summary>
	/// Summary description for CustomerCacheElement.
	/// </summary>
    [Obsolete("This setting is no longer used. Use CustomerOptions. Will remain at least until July 2021")]
	public class CustomerCacheElement : ConfigurationElement 
	{
		/// <summary>
		/// Null means the flag has not been read yet. After the first read the cached value is used
		/// instead of the configuration.
		/// </summary>
		private bool? _cacheEnabled = null;

		public CustomerCacheElement()
		{
		}

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="CustomerCacheElement"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		[ConfigurationProperty("enabled", IsRequired = true, DefaultValue = true)]
		public bool IsEnabled
		{
			get
			{
				if (_cacheEnabled == null)
				{
					_cacheEnabled = (bool)this["enabled"];
				}
				return _cacheEnabled.Value;
			}
			set
			{
				// Only the cached field changes; this["enabled"] keeps the configured value.
				_cacheEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the contact collection timeout.
		/// </summary>
		/// <value>The contact collection timeout.</value>
		[ConfigurationProperty("contactCollectionTimeout", IsRequired = true)]
		public TimeSpan ContactCollectionTimeout
		{
			get
			{
				return (TimeSpan)this["contactCollectionTimeout"];
			}
			set
			{
				// The value is stored as a TimeSpan, matching the type the getter reads back.
				// The other timeout setters store it the same way.
				this["contactCollectionTimeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the contact timeout.
		/// </summary>
		/// <value>The contact timeout.</value>
		[ConfigurationProperty("contactTimeout", IsRequired = true)]
		public TimeSpan ContactTimeout
		{
			get
			{
				return (TimeSpan)this["contactTimeout"];
			}
			set
			{
				this["contactTimeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the address collection timeout.
		/// </summary>
		/// <value>The address collection timeout.</value>
		[ConfigurationProperty("addressCollectionTimeout", IsRequired = true)]
		public TimeSpan AddressCollectionTimeout
		{
			get
			{
				return (TimeSpan)this["addressCollectionTimeout"];
			}
			set
			{
				this["addressCollectionTimeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the address timeout.
		/// </summary>
		/// <value>The address timeout.</value>
		[ConfigurationProperty("addressTimeout", IsRequired = true)]
		public TimeSpan AddressTimeout
		{
			get
			{
				return (TimeSpan)this["addressTimeout"];
			}
			set
			{
				this["addressTimeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the credit card collection timeout.
		/// </summary>
		/// <value>The credit card collection timeout.</value>
		[ConfigurationProperty("creditCardCollectionTimeout", IsRequired = true)]
		public TimeSpan CreditCardCollectionTimeout
		{
			get
			{
				return (TimeSpan)this["creditCardCollectionTimeout"];
			}
			set
			{
				this["creditCardCollectionTimeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the credit card timeout.
		/// </summary>
		/// <value>The credit card timeout.</value>
		[ConfigurationProperty("creditCardTimeout", IsRequired = true)]
		public TimeSpan CreditCardTimeout
		{
			get
			{
				return (TimeSpan)this["creditCardTimeout"];
			}
			set
			{
				this["creditCardTimeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the organization collection timeout.
		/// </summary>
		/// <value>The organization collection timeout.</value>
		[ConfigurationProperty("organizationCollectionTimeout", IsRequired = true)]
		public TimeSpan OrganizationCollectionTimeout
		{
			get
			{
				return (TimeSpan)this["organizationCollectionTimeout"];
			}
			set
			{
				this["organizationCollectionTimeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the organization timeout.
		/// </summary>
		/// <value>The organization timeout.</value>
		[ConfigurationProperty("organizationTimeout", IsRequired = true)]
		public TimeSpan OrganizationTimeout
		{
			get
			{
				return (TimeSpan)this["organizationTimeout"];
			}
			set
			{
				this["organizationTimeout"] = value;
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Indicates whether the element is read-only.
		/// </summary>
		/// <returns>
		/// true if the element is read-only; otherwise, false.
		/// </returns>
		public override bool IsReadOnly()
		{
			// Returning false lets the setters run after the section has been loaded. Setting a
			// value on an element that reports read-only throws ConfigurationErrorsException.
			return false;
		}
		#endregion

	}

}
