// The tests start the host's engine, its service locator and System.Web's runtime, which are process-wide: one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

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
            _ = Mediachase.Commerce.Customers.Configuration.CustomerConfiguration.Instance;
            _ = Mediachase.BusinessFoundation.Configuration.BusinessFoundationConfigurationSection.Instance;
            // log4net (part 002) reads the config file when it first starts; started later, under System.Web, it
            // leaves the security section unread for the start-up that follows.
            _ = log4net.LogManager.GetLogger(typeof(TestHostConfiguration));
            PointConnectionStringsAtPort(System.Environment.GetEnvironmentVariable("SQLSERVER_PORT"));
        }

        /// <summary>
        /// Points the config file's connection strings at the database stand-in's port, SQLSERVER_PORT or 1433,
        /// so that more than one stand-in can serve tests on one machine.
        /// </summary>
        private static void PointConnectionStringsAtPort(string port)
        {
            if (string.IsNullOrEmpty(port))
                port = "1433";
            string file = System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            System.IO.File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(System.IO.File.ReadAllText(file), @"127\.0\.0\.1,\d+", "127.0.0.1," + port));
            System.Configuration.ConfigurationManager.RefreshSection("connectionStrings");
        }
    }
}
