// Stands in for the CMS host framework: names the property class that stores a content property.
using System;

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BackingTypeAttribute : Attribute
    {
        public BackingTypeAttribute(Type backingType)
        {
            BackingType = backingType;
        }

        public Type BackingType { get; }
    }
}
