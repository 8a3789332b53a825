/*
 * Configuration collection of EventDefinition elements, each keyed by its ClassName, the "type"
 * attribute.
 */
namespace Mediachase.Commerce.Engine.Events;

using System;
using System.Configuration;

[Obsolete("This class is no longer used. Will remain at least until January 2019")]
public class EventCollection : ConfigurationElementCollection
{
    public EventDefinition this[int index]
    {
        get
        {
            return BaseGet(index) as EventDefinition;
        }

        // Replaces the element at index: any existing one is removed first, then value is inserted
        // at that same position.
        set
        {
            if (BaseGet(index) != null)
            {
                BaseRemoveAt(index);
            }

            BaseAdd(index, value);
        }
    }

    protected override ConfigurationElement CreateNewElement()
    {
        return new EventDefinition();
    }

    protected override object GetElementKey(ConfigurationElement element)
    {
        return ((EventDefinition)element).ClassName;
    }
}
