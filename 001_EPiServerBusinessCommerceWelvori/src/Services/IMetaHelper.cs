using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Provides access to meta classes.
    /// </summary>
    public interface IMetaHelper
    {
        /// <summary>
        /// Loads the meta class cached.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="metaClassId">The meta class id.</param>
        /// <returns>a MetaClass</returns>
        MetaClass LoadMetaClassCached(MetaDataContext context, int metaClassId);
    }
}
