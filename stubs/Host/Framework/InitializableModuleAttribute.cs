// Stands in for the CMS host framework: marks a class that the initialization engine finds and runs.
using System;

namespace EPiServer.Framework
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class InitializableModuleAttribute : Attribute
    {
    }
}
