// Stands in for the CMS host framework: marks a custom property type.
using System;

namespace EPiServer.PlugIn
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PropertyDefinitionTypePlugInAttribute : PlugInAttribute
    {
    }
}
