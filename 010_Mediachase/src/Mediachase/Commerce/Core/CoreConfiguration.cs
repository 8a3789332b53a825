using System;
using System.Configuration;

namespace Mediachase.Commerce.Core
{
    public class CoreConnection : ConfigurationElement
    {
        #region Private
        private string _ConnectionStringName;
        #endregion

        #region Connection String Name
        [ConfigurationProperty("connectionStringName", IsRequired = true)]
        public string ConnectionStringName
        {
            get
            {
                // Same rule as CustomerConnectionElement: the configured name is read again while
                // the cached name is null or empty.
                if (String.IsNullOrEmpty(_ConnectionStringName))
                {
                    _ConnectionStringName = (string)this["connectionStringName"];
                }
                return _ConnectionStringName;
            }
            set
            {
                _ConnectionStringName = value;
            }
        }


        #endregion
        #region DatabaseName

        /// <summary>
        /// Gets the main database connection string.
        /// </summary>
        /// <value>The app database.</value>
        public string AppDatabase
        {
            get
            {
                // Throws NullReferenceException when no connection string has this name.
                return ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString;
            }
        }

        #endregion
    }

    public class CacheConfiguration : ConfigurationElement
    {

        #region CacheEnabled
        [ConfigurationProperty("enabled", IsRequired = true)]
        public bool IsEnabled
        {
            get
            {
                // "enabled" is required, so configuration without it fails to load.
                return (bool)this["enabled"];
            }
            set
            {
                this["enabled"] = value;
            }
        }
        #endregion

        #region CacheAppTimeout
        [Obsolete("This setting is no longer used. Will remain at least until January 2019")]
        [ConfigurationProperty("appTimeout", IsRequired = false)]
        public TimeSpan AppCollectionTimeout
        {
            get
            {
                return (TimeSpan)this["appTimeout"];
            }
            set
            {
                // Unlike the customer cache element, this stores the TimeSpan itself, not its
                // text.
                this["appTimeout"] = value;
            }
        }
        #endregion

    }

    public class RoleCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gets the <see cref="Mediachase.Commerce.Core.RoleDefinition"/> at the specified index.
        /// </summary>
        /// <value></value>
        public RoleDefinition this[int index]
        {
            get
            {
                return BaseGet(index) as RoleDefinition;
            }
            set
            {
                // The element at the index is removed first, so the new one takes that slot
                // instead of pushing the old one down.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        /// <summary>
        /// Creates the new element.
        /// </summary>
        /// <returns></returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new RoleDefinition();
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"></see> to return the key for.</param>
        /// <returns>
        /// An <see cref="T:System.Object"></see> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"></see>.
        /// </returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Roles are keyed by Name, which the collection uses to identify and look up elements.
            return ((RoleDefinition)element).Name;
        }
    }

    public class RoleDefinition : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get
            {
                return (string)this["name"];
            }
        }

        [ConfigurationProperty("value", IsRequired = true)]
        public string Value
        {
            get
            {
                return (string)this["value"];
            }
        }
    }

    public static class AppRoles
	{
        /// <summary>
        /// Gets or sets the admin role.
        /// </summary>
        /// <value>The admin role.</value>
        public static string AdminRole { get; set; }

        /// <summary>
        /// Set by the static constructor from the ManagerUserRole entry. The public setter lets
        /// callers replace it afterwards.
        /// </summary>
        public static string ManagerUserRole { get; set; }
        /// <summary>
        /// Gets or sets the everyone role.
        /// </summary>
        /// <value>The everyone role.</value>
        public static string EveryoneRole { get; set; }

        /// <summary>
        /// Set by the static constructor from the RegisteredRole entry. The public setter lets
        /// callers replace it afterwards.
        /// </summary>
        public static string RegisteredRole { get; set; }

        /// <summary>
        /// Runs once, before the first use of any AppRoles member. An exception here surfaces as
        /// TypeInitializationException, and every later access to AppRoles throws it again.
        /// </summary>
        static AppRoles()
        {
            AdminRole = CoreConfiguration.Instance.GetRole("AdminRole").Value;
            ManagerUserRole = CoreConfiguration.Instance.GetRole("ManagerUserRole").Value;
            EveryoneRole = CoreConfiguration.Instance.GetRole("EveryoneRole").Value;
            RegisteredRole = CoreConfiguration.Instance.GetRole("RegisteredRole").Value;
        }
    }

    /// <summary>
    /// Collection of languages defined in configuration file.
    /// </summary>
    [Obsolete("The static language configuration is no longer used, language definitions in Episerver CMS are used instead. Will remail at least until January 2019")]
    public class LanguageCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gets the <see cref="LanguageDefinition"/> at the specified index.
        /// </summary>
        /// <value></value>
        public LanguageDefinition this[int index]
        {
            get
            {
                return BaseGet(index) as LanguageDefinition;
            }
            set
            {
                // Same replace-in-place rule as the role collection: remove the old element, then
                // add at that index.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }

        }

        /// <summary>
        /// Creates the new element.
        /// </summary>
        /// <returns></returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new LanguageDefinition();
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"></see> to return the key for.</param>
        /// <returns>
        /// An <see cref="T:System.Object"></see> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"></see>.
        /// </returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Languages are keyed by the definition's Key.
            return ((LanguageDefinition)element).Key;
        }
    }
}
