// Stands in for the CMS host framework: how a content type shows in administration.
using System;

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AdministrationSettingsAttribute : Attribute
    {
        public bool CodeOnly { get; set; }

        public string GroupName { get; set; }
    }
}
