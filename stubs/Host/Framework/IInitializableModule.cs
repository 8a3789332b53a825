// Stands in for the CMS host framework: a module that the initialization engine starts and stops.
using EPiServer.Framework.Initialization;

namespace EPiServer.Framework
{
    public interface IInitializableModule
    {
        /// <summary>Called once at start-up, after the modules this one depends on.</summary>
        void Initialize(InitializationEngine context);

        /// <summary>Called once at shut-down, before the modules this one depends on.</summary>
        void Uninitialize(InitializationEngine context);
    }
}
