/*
 * An initializable module that registers the core Commerce services in the container and prepares
 * the system at startup. Because of its ModuleDependency attributes, the framework initializes the
 * service, catalog and CMS core modules first. When the database is writable, Initialize starts
 * the change-notification manager, ensures the configured price types, makes sure
 * DataContext.Current is set, and runs the initialization plugins in SortOrder. Feature switches
 * are initialized in every database mode. Uninitialize stops the same notification manager that
 * Initialize started.
 */
using System;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Data;
using EPiServer.Events.ChangeNotification;
using EPiServer.Events.ChangeNotification.Implementation;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.Initialization;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Impl;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Internal;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Microsoft.Extensions.DependencyInjection;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Internal;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Pricing.Database;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Internal;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Mediachase.Commerce.Catalog.Internal;
using EventContext = Mediachase.Commerce.Catalog.EventContext;

namespace Mediachase.Commerce.Initialization
{
	[InitializableModule]
	[ModuleDependency(typeof(ServiceInitialization))]
	[ModuleDependency(typeof(CatalogInitialization))]
	[ModuleDependency(typeof(CmsCoreInitialization))]
	public class CommerceInitialization: IConfigurableModule
	{
		public void Initialize(InitializationEngine context)
		{
			// Stored list views and forms are cleaned up when a meta class or field is deleted.
			Mediachase.BusinessFoundation.Core.ListViewProfile.Init();
			Mediachase.BusinessFoundation.MetaForm.FormController.Init();

			var serviceProvider = context.Locate.Advanced;
			var databaseMode = serviceProvider.GetInstance<IDatabaseMode>();
			// In read-only mode, the notification queue, the price-type step and the plugins are
			// all skipped. Only the list-view, form and feature-switch setup still runs.
			if (databaseMode.DatabaseMode != DatabaseMode.ReadOnly)
			{
				serviceProvider.GetInstance<IChangeNotificationManager>().Start();
				serviceProvider.GetInstance<PriceServiceDatabase>()
					.EnsurePriceTypes(PriceTypeConfiguration.Instance.PriceTypeDefinitions);

				// The plugins (the customer classes' install) work on the business-foundation model of
				// DataContext.Current; outside a web request nothing has set it yet (AssetHttpModule sets it
				// per request), so it is taken from the container's registration on the Commerce database.
				if (DataContext.Current == null)
					DataContext.Current = serviceProvider.GetInstance<DataContext>();

				// Plugins run in ascending SortOrder, each given BusinessContext.Current. The
				// DataContext assignment above must come first.
				foreach (var plugin in serviceProvider.GetAllInstances<IInitializationPlugin>().OrderBy(x => x.SortOrder))
				{
					plugin.Execute(BusinessContext.Current);
				}
			}
			
#pragma warning disable 618
			// This runs after the plugins and outside the read-only check.
			context.Locate.Advanced.GetInstance<IFeatureSwitch>().InitializeFeatures();
#pragma warning restore 618
		}

		public void Preload(string[] parameters)
		{
		}

		public void Uninitialize(InitializationEngine context)
		{
			try
			{
				// Waits at most five seconds for the manager to stop. Any exception is swallowed
				// so shutdown of the other modules goes on.
				context.Locate.Advanced.GetInstance<IChangeNotificationManager>().Stop(TimeSpan.FromSeconds(5));
			}
			catch { }
		}
		
		public void ConfigureContainer(ServiceConfigurationContext context)
		{
			var services = context.Services;

			// The validator is told whether the host is a web application, and one instance is
			// shared for the process.
			services.AddSingleton(locator => new LicenseValidator(context.HostType == HostType.WebApplication));

			services.AddHttpContextOrThreadScoped<ICatalogSystem, CatalogContextImpl>();
			// A second, per-request or per-thread accessor wraps a CatalogContextImpl that never
			// reads through the cache. The accessor hands back that same uncached instance each
			// time within the scope.
			services.AddHttpContextOrThreadScoped(
				locate =>
				{
					var uncachedCatalogContext = new CatalogContextImpl(
						warehouseRepository: locate.GetRequiredService<IWarehouseRepository>(),
						inventoryService: locate.GetRequiredService<IInventoryService>(),
						licenseValidator: locate.GetRequiredService<LicenseValidator>(),
						metaDataContext: locate.GetRequiredService<DefaultCatalogMetaDataModule>(),
						options: locate.GetRequiredService<IOptions<CatalogOptions>>())
					{
						GetReadMode = () => ReadMode.DoNotReadThroughCache
					};
					return new ReducedCacheCatalogSystemAccessor(() => uncachedCatalogContext);
				});
			
			// Each resolve returns whatever CatalogContext.MetaDataContext holds at that moment.
			services.AddTransient(locator => CatalogContext.MetaDataContext).AddServiceAccessor<MetaDataContext>();
			// Every resolve builds a new DataContext on the Commerce connection string. Initialize
			// uses it when DataContext.Current is still null.
			services.AddTransient(locator => new DataContext(locator.GetRequiredService<IConnectionStringHandler>().Commerce.ConnectionString));
			services.AddTransient(locator => new SqlContext(locator.GetRequiredService<IConnectionStringHandler>().Commerce.ConnectionString));
			services.AddTransient(locator => Core.AppContext.Current).AddServiceAccessor<Core.AppContext>();
			services.AddTransient<IApplicationContext>(locator => Core.AppContext.Current);
			services.AddHttpContextOrThreadScoped<SiteContext, DefaultSiteContext>().AddServiceAccessor<SiteContext>();
			services.AddHttpContextOrThreadScoped<EventContext>(locator => new EventContext()).AddServiceAccessor<EventContext>();
			services.AddTransient(locator => CustomerContext.Current);
			// SecurityContext works through the provider the CommerceFramework/Security section names.
			services.AddTransient(locator => Security.SecurityContext.GetConfiguredSecurityProviderConstructor(null)());
			// The queue factory and the manager are singletons, so the Start and Stop calls in
			// this module act on one shared manager.
			services.AddSingleton<IChangeNotificationQueueFactory>(locator => new CommerceChangeQueueFactory(locator.GetService<IConnectionStringHandler>()));
			services.AddSingleton<IChangeNotificationManager, ChangeNotificationManager>();

			// Removing earlier registrations first leaves DefaultCatalogMetaObjectUpdateNotifier
			// as the only notifier registered.
			services.RemoveAll<ICatalogMetaObjectUpdateNotifier>();
			services.AddSingleton<ICatalogMetaObjectUpdateNotifier, DefaultCatalogMetaObjectUpdateNotifier>();

			// Payment types are resolved from the container. A type that cannot be resolved, or is
			// not an IPayment, yields null.
			services.AddSingleton(locator => new PaymentFactory(t => locator.GetService(t) as IPayment));
		}
	}
}
