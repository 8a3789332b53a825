/*
 * Backs the Providers list. Each child element becomes a SecurityProviderElement, keyed by its
 * name within the collection.
 */
using System.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
    public class SecurityProviderElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new SecurityProviderElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SecurityProviderElement)element).Name;
        }
    }
}
