// Stands in for the CMS host framework: what every kind of plug-in attribute says about its class.
using System;

namespace EPiServer.PlugIn
{
    public abstract class PlugInAttribute : Attribute
    {
        /// <summary>Gets or sets the name shown for the plug-in.</summary>
        public string DisplayName { get; set; }

        /// <summary>Gets or sets the description shown for the plug-in.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the path of the plug-in's translated texts.</summary>
        public string LanguagePath { get; set; }
    }
}
