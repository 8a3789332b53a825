// Stands in for the CMS host framework: names the file extensions a media content type is used for.
using System;

namespace EPiServer.Framework.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MediaDescriptorAttribute : Attribute
    {
        /// <summary>Gets or sets the extensions, separated by commas.</summary>
        public string ExtensionString { get; set; }
    }
}
