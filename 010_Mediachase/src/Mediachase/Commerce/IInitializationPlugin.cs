/*
 * Contract for a plugin that runs initialization work against a BusinessContext.
 */
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce
{
    interface IInitializationPlugin
    {
        void Execute(BusinessContext context);
    }
}
