/*
 * Hooks UriValidationOptionsTransform.Transform into the service container as the configuration
 * step for UriValidationOptions, after the service container module has run; Initialize and
 * Uninitialize do nothing.
 */
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Internal;

namespace Mediachase.Commerce.Initialization
{
	[InitializableModule]
	[ModuleDependency(typeof(ServiceContainerInitialization))]
	internal class ConfigurationInitialization : IConfigurableModule, IInitializableModule
	{
		public void ConfigureContainer(ServiceConfigurationContext context)
		{
			context.Services.Configure<UriValidationOptions>(UriValidationOptionsTransform.Transform);
		}

		public void Initialize(InitializationEngine context)
		{
			// Do nothing here
		}

		public void Uninitialize(InitializationEngine context)
		{
			// Do nothing here
		}
	}
}
