using System;
using System.Configuration;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// This class is no longer used. Will remain at least until January 2019
    /// </summary>
    [Obsolete("This class is no longer used. Will remain at least until January 2019")]
    public class RoleDefinition : ConfigurationElement
    {
        #region ConfigurationElement methods
        /// <summary>
        /// Initializes a new instance of the <see cref="RoleDefinition"/> class.
        /// </summary>
        public RoleDefinition() { }
        #endregion

        /// <summary>
        /// Gets the name of the role.
        /// </summary>
        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            // Both attributes are required, so an element missing either is rejected when the
            // configuration is read.
            get { return (string)this["name"]; }
        }

        /// <summary>
        /// Gets the value of the role.
        /// </summary>
        [ConfigurationProperty("value", IsRequired = true)]
        public string Value
        {
            // Read-only; the value comes only from configuration.
            get { return (string)this["value"]; }
        }
    }
}
