// Stands in for the CMS host framework: names a module that must run before the marked one.
using System;

namespace EPiServer.Framework
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(Type dependency)
        {
            Dependency = dependency;
        }

        /// <summary>Gets the module type that runs first.</summary>
        public Type Dependency { get; }
    }
}
