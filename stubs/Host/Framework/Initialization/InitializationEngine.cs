// Stands in for the CMS host framework: the engine that builds the service container and starts and stops the modules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Hosting;
using EPiServer.Framework.Cache;
using EPiServer.Framework.TypeScanner;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace EPiServer.Framework.Initialization
{
    /// <summary>
    /// Finds the <see cref="InitializableModuleAttribute"/> classes in a set of assemblies, orders
    /// them by their <see cref="ModuleDependencyAttribute"/>s, registers the
    /// <see cref="ServiceConfigurationAttribute"/> classes and <see cref="OptionsAttribute"/>
    /// classes, lets each <see cref="IConfigurableModule"/> add its registrations, builds the one
    /// container, and then calls <see cref="IInitializableModule.Initialize"/> in order;
    /// <see cref="Uninitialize"/> calls the modules back in reverse order.
    /// </summary>
    public class InitializationEngine
    {
        private static readonly System.Collections.Specialized.NameValueCollection AppSettings = System.Configuration.ConfigurationManager.AppSettings;
        private readonly List<Assembly> _assemblies;
        private readonly List<IInitializableModule> _initialized = new List<IInitializableModule>();
        private ServiceProvider _provider;

        /// <summary>
        /// Creates an engine over <paramref name="assemblies"/> (this host assembly is always
        /// added). Options are bound from <paramref name="configuration"/>, or from the
        /// appSettings of the config file when none is given (keys use ':' between sections).
        /// </summary>
        public InitializationEngine(IEnumerable<Assembly> assemblies, HostType? hostType = null, IConfiguration configuration = null)
        {
            _assemblies = assemblies.Concat(new[] { typeof(InitializationEngine).Assembly })
                .Where(a => a.IsScanAllowed()).Distinct().ToList();
            HostType = hostType ?? (HostingEnvironment.IsHosted ? HostType.WebApplication : HostType.Service);
            Configuration = configuration ?? new Microsoft.Extensions.Configuration.ConfigurationBuilder()
                .AddInMemoryCollection(AppSettings.AllKeys.Select(k => new KeyValuePair<string, string>(k, AppSettings[k])))
                .Build();
        }

        /// <summary>Gets the kind of program being started.</summary>
        public HostType HostType { get; }

        /// <summary>Gets the configuration options are bound from.</summary>
        public IConfiguration Configuration { get; }

        /// <summary>Gets the access to the container; set once the container is built.</summary>
        public ServiceLocationHelper Locate { get; private set; }

        /// <summary>Gets the modules in the order they are initialized.</summary>
        public IList<IInitializableModule> Modules { get; private set; }

        /// <summary>Builds the container and initializes every module.</summary>
        public void Initialize()
        {
            var types = _assemblies.SelectMany(GetTypes).ToList();
            Modules = OrderModules(types.Where(t => t.IsDefined(typeof(InitializableModuleAttribute), false)))
                .Select(t => (IInitializableModule)Activator.CreateInstance(t, true)).ToList();

            var services = new ServiceRegistrations();
            IServiceLocator locator = null;
            services.AddSingleton<IServiceLocator>(provider => locator);
            services.AddSingleton(Configuration);
            services.AddSingleton<ITypeScannerLookup>(new TypeScannerLookup(types));
            services.AddSingleton<MemoryObjectInstanceCache>();
            services.AddSingleton<ISynchronizedObjectInstanceCache>(provider => provider.GetRequiredService<MemoryObjectInstanceCache>());
            services.AddSingleton<IObjectInstanceCache>(provider => provider.GetRequiredService<MemoryObjectInstanceCache>());
            services.AddOptions();
            services.AddLogging();
            services.AddSingleton<Microsoft.AspNetCore.Http.IHttpContextAccessor, Microsoft.AspNetCore.Http.HttpContextAccessor>();
            services.AddSingleton<Microsoft.AspNetCore.Hosting.IWebHostEnvironment>(new WebHostEnvironment { WebRootPath = HostingEnvironment.ApplicationPhysicalPath ?? AppDomain.CurrentDomain.BaseDirectory });
            foreach (var type in types.OrderBy(t => t.FullName, StringComparer.Ordinal))
            {
                RegisterScanned(services, type);
            }

            var context = new ServiceConfigurationContext(HostType, services);
            foreach (var module in Modules.OfType<IConfigurableModule>())
            {
                module.ConfigureContainer(context);
            }

            _provider = services.BuildServiceProvider();
            locator = new ServiceProviderLocator(_provider);
            ServiceLocator.SetLocator(locator);
            Locate = new ServiceLocationHelper(locator);

            foreach (var module in Modules)
            {
                module.Initialize(this);
                _initialized.Add(module);
            }
        }

        /// <summary>Uninitializes the initialized modules in reverse order and disposes the container.</summary>
        public void Uninitialize()
        {
            for (var i = _initialized.Count - 1; i >= 0; i--)
            {
                _initialized[i].Uninitialize(this);
            }
            _initialized.Clear();
            _provider?.Dispose();
            _provider = null;
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>Orders the modules so that each comes after its dependencies (which join the set when not found by scanning).</summary>
        private static List<Type> OrderModules(IEnumerable<Type> found)
        {
            var ordered = new List<Type>();
            var visiting = new HashSet<Type>();
            Action<Type> visit = null;
            visit = type =>
            {
                if (ordered.Contains(type))
                {
                    return;
                }
                if (!typeof(IInitializableModule).IsAssignableFrom(type) || type.IsAbstract)
                {
                    throw new InvalidOperationException(type.FullName + " is not an initializable module.");
                }
                if (!visiting.Add(type))
                {
                    throw new InvalidOperationException("Circular module dependency at " + type.FullName + ".");
                }
                foreach (ModuleDependencyAttribute dependency in type.GetCustomAttributes(typeof(ModuleDependencyAttribute), false))
                {
                    visit(dependency.Dependency);
                }
                visiting.Remove(type);
                ordered.Add(type);
            };
            foreach (var type in found.OrderBy(t => t.FullName, StringComparer.Ordinal))
            {
                visit(type);
            }
            return ordered;
        }

        private void RegisterScanned(IServiceCollection services, Type type)
        {
            if (!type.IsClass || type.IsAbstract)
            {
                return;
            }
            foreach (ServiceConfigurationAttribute attribute in type.GetCustomAttributes(typeof(ServiceConfigurationAttribute), false))
            {
                var serviceType = attribute.ServiceType ?? type;
                if (type.IsGenericTypeDefinition)
                {
                    services.Add(new ServiceDescriptor(serviceType, type,
                        attribute.Lifecycle == ServiceInstanceScope.Singleton ? ServiceLifetime.Singleton : ServiceLifetime.Transient));
                    continue;
                }
                switch (attribute.Lifecycle)
                {
                    case ServiceInstanceScope.Singleton:
                        // One instance per class, whatever service types it is registered as.
                        if (!services.Any(d => d.ServiceType == type && d.ImplementationType == type))
                        {
                            services.AddSingleton(type);
                        }
                        if (serviceType != type)
                        {
                            services.AddSingleton(serviceType, provider => provider.GetRequiredService(type));
                        }
                        break;
                    case ServiceInstanceScope.Hybrid:
                        services.AddHybrid(serviceType, provider => ActivatorUtilities.CreateInstance(provider, type));
                        break;
                    default:
                        services.AddTransient(serviceType, type);
                        break;
                }
                if (attribute.IncludeServiceAccessor)
                {
                    Invoke(nameof(ServiceCollectionExtensions.AddServiceAccessor), typeof(ServiceCollectionExtensions), serviceType, services);
                }
            }

            var options = (OptionsAttribute)type.GetCustomAttribute(typeof(OptionsAttribute), false);
            if (options != null)
            {
                var section = Configuration.GetSection(string.IsNullOrEmpty(options.ConfigurationSection) ? type.Name : options.ConfigurationSection + ":" + type.Name);
                Invoke(nameof(AddOptions), typeof(InitializationEngine), type, services, section);
            }
        }

        private static void AddOptions<TOptions>(IServiceCollection services, IConfiguration section) where TOptions : class
        {
            services.AddSingleton<IConfigureOptions<TOptions>>(new ConfigureFromConfigurationOptions<TOptions>(section));
            services.AddTransient(provider => provider.GetRequiredService<IOptions<TOptions>>().Value);
        }

        private static void Invoke(string method, Type owner, Type typeArgument, params object[] arguments)
        {
            owner.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(typeArgument).Invoke(null, arguments);
        }
    }
}
