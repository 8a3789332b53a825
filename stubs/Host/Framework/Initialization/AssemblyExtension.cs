// Stands in for the CMS host framework: which assemblies are scanned for modules, services and options.
using System;
using System.Reflection;

namespace EPiServer.Framework.Initialization
{
    public static class AssemblyExtension
    {
        /// <summary>
        /// Returns false for dynamic assemblies and the runtime's and framework libraries' own
        /// assemblies, which hold no modules or services of the program.
        /// </summary>
        public static bool IsScanAllowed(this Assembly assembly)
        {
            if (assembly == null || assembly.IsDynamic || assembly.GlobalAssemblyCache)
            {
                return false;
            }
            var name = assembly.GetName().Name;
            return !(name == "mscorlib" || name == "netstandard"
                || name.StartsWith("System.", StringComparison.Ordinal)
                || name.StartsWith("Microsoft.", StringComparison.Ordinal));
        }
    }
}
