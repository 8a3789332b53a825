using System;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Modules
{
    /// <summary>
    /// Represents the generic data object that is used for storing module configuration.
    /// </summary>
    [Serializable]
    public class ModuleDataStorage
    {
        /// <summary>
        /// Gets or sets the name of the module.
        /// </summary>
        /// <value>The name of the module.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the attributes.
        /// </summary>
        /// <value>The attributes.</value>
        public AttributeCollection Attributes { get; set; }

        #region ModuleDataStorage()
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleDataStorage"/> class.
        /// </summary>
        public ModuleDataStorage()
        {
            // Attributes is never null after construction, so callers can read settings from a
            // fresh storage.
            Attributes = new AttributeCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleDataStorage"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public ModuleDataStorage(string name)
        {
            this.Name = name;
            Attributes = new AttributeCollection();
        }
        #endregion
    }
}
