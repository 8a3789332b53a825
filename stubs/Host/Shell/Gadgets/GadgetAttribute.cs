// Stands in for the CMS host framework: marks a controller as a dashboard gadget.
using System;

namespace EPiServer.Shell.Gadgets
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class GadgetAttribute : Attribute
    {
        public string Name { get; set; }

        /// <summary>The type whose static Title and Description name the gadget.</summary>
        public Type ResourceType { get; set; }

        /// <summary>The client function that starts the gadget.</summary>
        public string ClientScriptInitMethod { get; set; }

        public string IconUrl { get; set; }
    }
}
