using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    /// <summary>
    /// Makes the visitor's market kept in the profile (<see cref="MarketStorage"/>, built by its default constructor)
    /// the site's current market, in place of the commerce default market that the commerce start-up registers.
    /// </summary>
    [InitializableModule]
    [ModuleDependency(typeof(CommerceInitialization))]
    public class MarketStorageInitialization : IConfigurableModule
    {
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            context.Services.AddTransient<ICurrentMarket>(locator => new MarketStorage());
        }

        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
