// Stands in for the CMS host framework: registers a button of a rich-text editor plug-in.
using System;

namespace EPiServer.Editor.TinyMCE
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class TinyMCEPluginButtonAttribute : Attribute
    {
        public string PlugInName { get; set; }

        public string ButtonName { get; set; }

        public string GroupName { get; set; }

        public int ButtonSortIndex { get; set; }

        public string Description { get; set; }

        public string IconUrl { get; set; }
    }
}
