/*
 * Configuration element with one required attribute, "type", exposed as ClassName, which
 * EventCollection uses as each element's key.
 */
namespace Mediachase.Commerce.Engine.Events;

using System;
using System.Configuration;

[Obsolete("This class is no longer used. Will remain at least until January 2019")]
public class EventDefinition : ConfigurationElement
{
    [ConfigurationProperty("type", IsRequired = true)]
    public string ClassName
    {
        get
        {
            return (string)this["type"];
        }

        set
        {
            this["type"] = value;
        }
    }
}
