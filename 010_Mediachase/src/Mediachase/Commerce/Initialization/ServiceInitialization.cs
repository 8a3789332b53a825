/*
 * Registers the pricing services and catalog event services in the container. Its Initialize and
 * Uninitialize do no work.
 */
using System.Linq;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Events;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Pricing.Database;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Engine.Events;

namespace Mediachase.Commerce.Initialization
{
	[InitializableModule]
	internal class ServiceInitialization : IConfigurableModule
	{
		public void ConfigureContainer(ServiceConfigurationContext context)
		{
			var services = context.Services;
			// The price service is a single PriceServiceDatabase whose five dependencies are
			// resolved when it is first requested.
			services.AddSingleton<IPriceService>(locator => new PriceServiceDatabase(
				locator.GetRequiredService<CatalogItemChangeNotifier>(),
				locator.GetRequiredService<EPiServer.Framework.Cache.ISynchronizedObjectInstanceCache>(),
				locator.GetRequiredService<CatalogKeyEventBroadcaster>(),
				locator.GetRequiredService<IApplicationContext>(),
				locator.GetRequiredService<EntryIdentityResolver>()));
			// Cast throws InvalidCastException if any configured sale price type is not a
			// SalePriceTypeDefinition.
			services.AddSingleton(locator =>
				new PriceTypeConfiguration(locator.GetInstance<IOptions<CatalogOptions>>().Value.SalePriceTypes.Cast<SalePriceTypeDefinition>()));
			// Requests for CatalogEventListenerBase are served by the CatalogEventBroadcaster
			// registration.
			services.Forward<CatalogEventBroadcaster, CatalogEventListenerBase>();
			services.AddSingleton<DefaultCatalogEvents>();
			// ICatalogEvents resolves to the same DefaultCatalogEvents singleton that is
			// registered on the line above.
			services.Forward<DefaultCatalogEvents, ICatalogEvents>().AddServiceAccessor<ICatalogEvents>();
			services.AddSingleton<OperationKeyMapper>();
		}

		public void Initialize(InitializationEngine context)
		{
		}

		public void Uninitialize(InitializationEngine context)
		{
		}
	}
}
