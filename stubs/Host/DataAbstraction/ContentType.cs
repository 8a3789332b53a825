// Stands in for the CMS host framework: a content type, made from a class marked [ContentType].
using System;
using System.Collections.Generic;

namespace EPiServer.DataAbstraction
{
    public class ContentType
    {
        public int ID { get; set; }

        public Guid GUID { get; set; }

        public string Name { get; set; }

        public Type ModelType { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string GroupName { get; set; }

        public int SortOrder { get; set; }

        public bool IsAvailable { get; set; }

        /// <summary>The class's content properties, in their editor order.</summary>
        public List<PropertyDefinition> PropertyDefinitions { get; set; } = new List<PropertyDefinition>();
    }
}
