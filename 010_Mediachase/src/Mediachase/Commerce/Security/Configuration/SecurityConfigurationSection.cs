/*
 * Exposes the CommerceFramework/Security configuration section as a lazily loaded singleton and
 * reads every setting through it. Instance loads the section from ConfigurationManager on first
 * access, under a lock. Each property getter then reads from Instance rather than from this, so
 * any object of this type returns the singleton's values. GetRole scans the Roles collection by
 * name.
 */
using System;
using System.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
    /// <summary>
    /// Represents the static configuration element.
    /// </summary>
    public class SecurityConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Serialises the first load so that concurrent first callers do not each call GetSection.
        /// </summary>
        private static readonly object _lockObject = new object();
        /// <summary>
        /// Marked volatile so that a thread testing it outside the lock sees the reference assigned
        /// inside the lock.
        /// </summary>
        private static volatile SecurityConfigurationSection _instance;

        /// <summary>
        /// Private, so callers reach the section through Instance rather than building their own.
        /// </summary>
        private SecurityConfigurationSection()
        {
        }

        public static SecurityConfigurationSection Instance
        {
            get
            {
                // Double-checked locking. The unlocked test skips the lock once the section is
                // loaded. The second test inside the lock stops a thread that waited on the lock
                // from loading the section again.
                if (_instance == null)
                {
                    lock (_lockObject)
                    {
                        if (_instance == null)
                        {
                            // GetSection returns null when the section is absent. Instance then
                            // stays null and the load is tried again on the next access.
                            _instance = (SecurityConfigurationSection)ConfigurationManager.GetSection("CommerceFramework/Security");
                        }
                    }
                }
                return _instance;
            }
        }

        [ConfigurationProperty("enablePermissions", IsRequired = false, DefaultValue = false)]
        public bool EnablePermissions
        {
            // Goes through Instance, so the value comes from the loaded section even when this
            // object is another instance of the type.
            get { return (bool)Instance["enablePermissions"]; }
        }
        [Obsolete("This setting is no longer used. Will remain at least until January 2019")]
		[ConfigurationProperty("enableSecurityScope", IsRequired = false, DefaultValue = false)]
		public bool EnableSecurityScope
		{
			get { return (bool)Instance["enableSecurityScope"]; }
		}

		/// <summary>
		/// Default Data Provider Name filed
		/// </summary>
		[ConfigurationProperty("defaultProvider", IsRequired = true)]
		public string DefaultProviderName
        {
			get { return Instance["defaultProvider"].ToString(); }
		}

		[ConfigurationProperty("Connection", IsRequired = true)]
		public SecurityConnectionElement Connection
        {
			get { return (SecurityConnectionElement)Instance["Connection"]; }
		}

		[ConfigurationProperty("Cache", IsRequired = true)]
		[Obsolete("This setting is no longer used, Use SecurityOptions instead. Will remain at least until July 2021")]
		public SecurityCacheElement Cache
		{
			get { return (SecurityCacheElement)Instance["Cache"]; }
		}

        [Obsolete("This setting is no longer used. Will remain at least until January 2019")]
        [ConfigurationProperty("Roles", IsRequired = false)]
		public RoleElementCollection Roles
		{
			get { return (RoleElementCollection)Instance["Roles"]; }
		}

        [ConfigurationProperty("Providers", IsRequired = true)]
        public SecurityProviderElementCollection Providers
        {
            get { return (SecurityProviderElementCollection)Instance["Providers"]; }
        }

        [Obsolete("This setting is no longer used, for SSO support, see information about ASP.NET Identity. Will remain at least until January 2019")]
        [ConfigurationProperty("SingleSignOn", IsRequired = false)]
        public SingleSignOnConfiguration SingleSignOn
        {
            get { return (SingleSignOnConfiguration)Instance["SingleSignOn"]; }
        }

        /// <summary>
        /// Gets the role.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        [Obsolete("This method is no longer used. Will remain at least until January 2019")]
        public RoleDefinitionElement GetRole(string key)
		{
			if (Instance.Roles != null)
			{
				// A linear scan in collection order using ordinal, case-sensitive string equality.
				// The first matching name wins, and null comes back when no name matches.
				for (int i = 0; i < this.Roles.Count; i++)
				{
					if (this.Roles[i].Name == key)
					{
						return this.Roles[i];
					}
				}
				return null;
			}
			return null;
		}
	}
}
