namespace System.Runtime.CompilerServices
{
    /// <summary>Lets the compiler emit a module initializer for net48, which lacks this attribute.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Commerce.Tests
{
    /// <summary>
    /// Reads the test host's configuration sections before any test runs. Under Mono, once
    /// System.Web's runtime has started, ConfigurationManager reads the web configuration instead
    /// of this program's config file, so a section first read after that comes back null.
    /// </summary>
    internal static class TestHostConfiguration
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Read()
        {
            _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance;
        }
    }
}
