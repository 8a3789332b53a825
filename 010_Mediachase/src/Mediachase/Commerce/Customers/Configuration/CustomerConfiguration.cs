/*
 * Exposes the "CommerceFramework/Customers" configuration section as one lazily loaded shared
 * instance. Instance loads the section on first use through ConfigurationManager. Every property
 * getter reads through Instance rather than through the object it is called on, so all callers see
 * the same values. The connection, roles, cache and install flags come from that section, and
 * GetRole searches the roles by name.
 */
using System;
using System.Configuration;
using Mediachase.Commerce.Security.Configuration;
using Mediachase.Commerce.Customers;

namespace Mediachase.Commerce.Customers.Configuration
{
	/// <summary>
	/// Specifies selected settings for the Customers library.
	/// </summary>
	public class CustomerConfiguration : ConfigurationSection
	{
		private CustomerConfiguration()
		{
		}

		/// <summary>
		/// Guards the first load so that only one thread calls GetSection.
		/// </summary>
		private static readonly Object _lockObject = new Object();
		/// <summary>
		/// Volatile, so a thread reading outside the lock sees a fully published reference.
		/// </summary>
		private static volatile CustomerConfiguration _instance;

		#region Instance Methods

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static CustomerConfiguration Instance
		{
			get
			{
				// Once the section is loaded, no lock is taken.
				if (_instance == null)
				{
					lock (_lockObject)
					{
						// Checked again inside the lock because another thread may have loaded the
						// section while this one waited.
						if (_instance == null)
						{
							// If the section is absent, GetSection returns null, so _instance
							// stays null and the next call tries again.
							_instance = (CustomerConfiguration)ConfigurationManager.GetSection("CommerceFramework/Customers");
						}
					}
				}

				return _instance;
			}
		}

		#endregion

		#region Connection

		/// <summary>
		/// Gets the connection.
		/// </summary>
		/// <value>The connection.</value>
		[ConfigurationProperty("Connection", IsRequired = true)]
		public CustomerConnectionElement Connection
		{
			get
			{
				return (CustomerConnectionElement)Instance["Connection"];
			}
		}

		#endregion

		#region Roles
        [System.Obsolete("Roles defined in config files are no longer used, for access control Permissions-to-functions from Episerver CMS is used instead. Will remain at least until January 2019")]
		[ConfigurationProperty("Roles", IsRequired = false)]
		public RoleElementCollection Roles
		{
			get
			{
				return (RoleElementCollection)Instance["Roles"];
			}
		}
		#endregion

		#region Auto Install

		[ConfigurationProperty("autoInstall", IsRequired = false)]
		public bool AutoInstall
		{
			get
			{
				bool res = false;

				// A null value from the indexer leaves the result false.
				if (Instance["autoInstall"] != null)
				{
					res = (bool)Instance["autoInstall"];
				}

				return res;
			}
		}


		#endregion

		#region Demo Install

		/// <summary>
		/// Gets the <see cref="T:System.Configuration.ConfigurationProperty"/> object that represents the demo install.
		/// </summary>
		[ConfigurationProperty("demoInstall", IsRequired = false)]
		public bool DemoInstall
		{
			get
			{
				bool res = false;

				if (Instance["demoInstall"] != null)
				{
					res = (bool)Instance["demoInstall"];
				}

				return res;
			}
		}
		#endregion

        [Obsolete("This setting is no longer used. Use CustomerOptions. Will remain at least until July 2021")]
        [ConfigurationProperty("Cache", IsRequired = true)]
        public CustomerCacheElement Cache
        {
            get
            {
                return (CustomerCacheElement)Instance["Cache"];
            }
        }

		#region Methods
        [System.Obsolete("Roles defined in config files are no longer used, for access control Permissions-to-functions from Episerver CMS is used instead. Will remain at least until January 2019")]
		public RoleDefinitionElement GetRole(string key)
		{
			// Returns null when the section has no Roles collection.
			if (Instance.Roles == null)
			{
				return null;
			}
			else
			{
				// Linear scan with case-sensitive ordinal comparison; the first element whose Name
				// equals key wins, and null comes back when none does.
				for (int i = 0; i < Roles.Count; i++)
				{
					if (Roles[i].Name == key)
					{
						return Roles[i];
					}
				}

				return null;
			}
		}
		#endregion

	}

}
