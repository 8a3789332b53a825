using Mediachase.Data.Provider;
using System;

namespace Mediachase.Commerce.Catalog.Data
{
    /// <summary>
    /// This type is no longer used. Will remain at least until Aug 2020
    /// </summary>
    [Obsolete("This type is no longer used. Will remain at least until Aug 2020")]
    public static class CatalogDataHelper
    {
        /// <summary>
        /// Creates the data command.
        /// </summary>
        /// <remarks>Commands created from this method is not transaction enabled, transactions are handled here at a lower level.</remarks>
        public static DataCommand CreateDataCommand()
        {
            // Delegates to the internal helper of the same name. global:: resolves the path from
            // the root namespace, so no nearer name can capture it.
            return global::Mediachase.Commerce.Catalog.Internal.CatalogDataHelper.CreateDataCommand();
        }
    }
}
