// Stands in for the CMS host framework: names the control that edits a settings class in administration.
using System;

namespace EPiServer.Core.PropertySettings
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PropertySettingsUIAttribute : Attribute
    {
        public Type AdminControl { get; set; }
    }
}
