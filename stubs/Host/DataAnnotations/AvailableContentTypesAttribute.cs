// Stands in for the CMS host framework: the content types that may be created under a content type.
using System;

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AvailableContentTypesAttribute : Attribute
    {
        public Type[] Include { get; set; } = new Type[0];
    }
}
