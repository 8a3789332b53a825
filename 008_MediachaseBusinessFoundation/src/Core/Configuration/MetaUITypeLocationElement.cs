/*
 * Configuration element pairing a meta class name pattern, which defaults to "*", must have at
 * least one character and serves as the key, with its meta UI types.
 */
using System;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Core.Configuration
{
    public class MetaUITypeLocationElement : ConfigurationElement
    {
        [ConfigurationProperty("metaClassName", IsRequired = true, IsKey = true, DefaultValue = "*")]
        [StringValidator(MinLength = 1)]
        public string MetaClassName
        {
            get
            {
                return (string)this["metaClassName"];
            }
            set
            {
                this["metaClassName"] = value;
            }
        }


        /// <summary>
        /// The empty property name with IsDefaultCollection lets the metaUIType entries sit
        /// directly inside this element, without a wrapper element.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public MetaUITypeElementCollection Types
        {
            get
            {
                return (MetaUITypeElementCollection)this[String.Empty];
            }
        }
    }
}
