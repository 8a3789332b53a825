// Stands in for the CMS host framework: registers a class as a component of the editing UI.
using System;

namespace EPiServer.Shell.ViewComposition
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ComponentAttribute : Attribute
    {
        public string LanguagePath { get; set; }

        public int SortOrder { get; set; }

        /// <summary>The areas the component appears in.</summary>
        public string PlugInAreas { get; set; }

        /// <summary>Comma-separated categories of the component.</summary>
        public string Categories { get; set; }

        /// <summary>The client widget type that draws the component.</summary>
        public string WidgetType { get; set; }
    }
}
