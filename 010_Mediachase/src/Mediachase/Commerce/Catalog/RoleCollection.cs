using System;
using System.Configuration;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// This method is no longer used. Will remain at least until January 2019
    /// </summary>
    [Obsolete("This method is no longer used. Will remain at least until January 2019")]
    public class RoleCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gets or sets a <see cref="RoleDefinition" /> with the specified index.
        ///  Generally, you should use named indexers when creating and managing collections of ConfigurationElement objects.
        /// </summary>
        public RoleDefinition this[Int32 index]
        {
            // Replaces in place: an existing element at the index is removed first, so the new one
            // takes that slot and does not shift it.
            get
            {
                // The as cast gives null instead of throwing if the stored element is not a
                // RoleDefinition.
                return BaseGet(index) as RoleDefinition;
            }
            set
            {
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);

                BaseAdd(index, value);
            }
        }

        /// <summary>
        /// Creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </summary>
        /// <returns>A new <see cref="T:System.Configuration.ConfigurationElement"/>.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            // Called by the configuration system to build each child element it reads.
            return new RoleDefinition();
        }

        /// <summary>
        /// When overridden in a derived class, gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement" /> to return the key for.</param>
        /// <returns>An <see cref="T:System.Object" /> that acts as the key for the specified 
        /// <see cref="T:System.Configuration.ConfigurationElement" />.</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Elements are keyed by role name. Any other element type makes this cast throw.
            return ((RoleDefinition)element).Name;
        }
    }
}
