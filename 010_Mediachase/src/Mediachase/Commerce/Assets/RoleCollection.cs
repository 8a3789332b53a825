/*
 * Holds RoleDefinition elements for a configuration section, keyed by each element's Name and
 * addressable by position.
 */
using EPiServer.Security;
using System.Configuration;

namespace Mediachase.Commerce.Assets
{
    public class RoleCollection : ConfigurationElementCollection 
    {
        public RoleDefinition this[int index]
        {
            get { return BaseGet(index) as RoleDefinition; }
            set
            {
                // Any element already at the index is removed first, so setting replaces the
                // element at that position.
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);
                BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new RoleDefinition();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((RoleDefinition)element).Name;
        }
    }
}
