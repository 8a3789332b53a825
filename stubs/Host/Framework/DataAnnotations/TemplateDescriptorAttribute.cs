// Stands in for the CMS host framework: describes a page or control that renders content.
using System;

namespace EPiServer.Framework.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TemplateDescriptorAttribute : Attribute
    {
        /// <summary>Gets or sets whether the template also renders types derived from its model.</summary>
        public bool Inherited { get; set; }

        /// <summary>Gets or sets the tags the template renders for.</summary>
        public string[] Tags { get; set; }
    }
}
