// Stands in for the CMS host framework: declares a class as a content type.
using System;

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ContentTypeAttribute : Attribute
    {
        public string GUID { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string GroupName { get; set; }

        public int Order { get; set; }

        public bool AvailableInEditMode { get; set; } = true;
    }
}
