using System;
using System.Configuration;

namespace Mediachase.Commerce.Customization.Configuration
{
    /// <summary>
    /// Customization Configuration
    /// </summary>
    public class CustomizationConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Volatile so that a thread passing the unlocked null check in Instance sees a fully
        /// assigned section, not a partly published reference.
        /// </summary>
        private static volatile CustomizationConfiguration _instance;
        private static readonly object _lockObject = new object();

        private CustomizationConfiguration()
            : base()
        {
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static CustomizationConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObject)
                    {
                        // Checked again under the lock because another thread may have loaded the
                        // section while this one waited.
                        if (_instance == null)
                        {
                            // Returns null when the "CommerceFramework/Customization" section is
                            // not declared, so the next call repeats the lookup.
                            _instance = (CustomizationConfiguration)ConfigurationManager.GetSection("CommerceFramework/Customization");
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Gets the connection settings.
        /// </summary>
        /// <value>The connection settings.</value>
        [ConfigurationProperty("Connection", IsRequired = true)]
        public CustomizationConnectionElement Connection
        {
            get
            {
                // Reads through the shared Instance rather than this object, so every copy reports
                // the values of the loaded section.
                return (CustomizationConnectionElement)Instance["Connection"];
            }
        }

        /// <summary>
        /// Gets a value indicating whether [auto install].
        /// </summary>
        /// <value><c>true</c> if [auto install]; otherwise, <c>false</c>.</value>
        [ConfigurationProperty("autoInstall", IsRequired = false)]
        public bool AutoInstall
        {
            get
            {
                bool ret = false;
                // When the attribute is absent the property yields false.
                if (Instance["autoInstall"] != null)
                    ret = (bool)Instance["autoInstall"];

                return ret;
            }
        }
    }

    /// <summary>
    /// Customization connection configuration element.
    /// </summary>
    public class CustomizationConnectionElement : ConfigurationElement
    {
        private string _ConnectionStringName;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizationConnectionElement"/> class.
        /// </summary>
        public CustomizationConnectionElement()
            : base()
        {
        }
        /// <summary>
        /// Gets or sets the name of the connection string.
        /// </summary>
        /// <value>The name of the connection string.</value>
        [ConfigurationProperty("connectionStringName", IsRequired = true)]
        public string ConnectionStringName
        {
            get
            {
                // The configured value is read only while the cached name is null or empty, so a
                // non-empty name set through the setter takes precedence over the configuration
                // file.
                if (string.IsNullOrEmpty(_ConnectionStringName))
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

        /// <summary>
        /// Gets the main database.
        /// </summary>
        /// <value>The main database.</value>
        public string MainDatabase
        {
            get
            {
                // Throws NullReferenceException when no connection string with this name exists in
                // the connectionStrings section.
                return ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString;
            }
        }

        /// <summary>
        /// Boolean value indicating if the configuration element can be modified.
        /// </summary>
        /// <returns></returns>
        public override bool IsReadOnly()
        {
            // Reporting false lets ConnectionStringName be changed at run time, even on an element
            // loaded from a file.
            return false;
        }
    }
}
