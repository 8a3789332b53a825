// Stands in for the CMS host framework: marks a user interface plug-in.
using System;

namespace EPiServer.PlugIn
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class GuiPlugInAttribute : PlugInAttribute
    {
        /// <summary>Gets or sets where the plug-in is shown.</summary>
        public PlugInArea Area { get; set; }

        /// <summary>Gets or sets the address of the plug-in's page or control.</summary>
        public string Url { get; set; }
    }
}
