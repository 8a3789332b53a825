/*
 * Configuration collection of "metaUIType" elements, each keyed by its Id, with positional read
 * and replace.
 */
using System;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Core.Configuration
{
    [ConfigurationCollection(typeof(MetaUITypeElement), AddItemName = "metaUIType")]
    public class MetaUITypeElementCollection : ConfigurationElementCollection
   {
        protected override ConfigurationElement CreateNewElement()
        {
            return new MetaUITypeElement();
        }

        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((MetaUITypeElement)element).Id;
        }


        /// <summary>
        /// Assigning removes any element already at the index and then adds the new one at that
        /// position, so replacing keeps the element order.
        /// </summary>
        public MetaUITypeElement this[int index] 
        { 
            get 
            {
                return (MetaUITypeElement)BaseGet(index); 
            } 
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }
    }
}
