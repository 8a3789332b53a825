// Stands in for the CMS host framework: attaches a settings class to a property or its control.
using System;

namespace EPiServer.Core.PropertySettings
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class PropertySettingsAttribute : Attribute
    {
        public PropertySettingsAttribute(Type settingsType, bool overrideGlobalSettings)
        {
            SettingsType = settingsType;
            OverrideGlobalSettings = overrideGlobalSettings;
        }

        public Type SettingsType { get; }

        public bool OverrideGlobalSettings { get; }
    }
}
