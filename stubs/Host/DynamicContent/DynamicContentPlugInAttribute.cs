// Stands in for the CMS host framework: registers a dynamic content class with the editor.
using System;
using EPiServer.Security;

namespace EPiServer.DynamicContent
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DynamicContentPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }

        /// <summary>The user control that edits the content's settings.</summary>
        public string Url { get; set; }

        /// <summary>The access an editor needs to insert the content.</summary>
        public AccessLevel RequiredAccess { get; set; }
    }
}
