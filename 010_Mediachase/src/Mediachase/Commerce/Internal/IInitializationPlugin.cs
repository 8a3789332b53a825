/*
 * Initialization plugin whose Execute receives a BusinessContext; each implementer also exposes an
 * integer SortOrder.
 */
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Internal
{
    /// <summary>
    /// Commerce initialization plugin.
    /// </summary>
    public interface IInitializationPlugin
    {
        void Execute(BusinessContext context);
        int SortOrder { get; }
    }
}
