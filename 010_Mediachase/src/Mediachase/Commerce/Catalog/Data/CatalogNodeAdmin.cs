using System;
using System.Collections.Generic;
using System.Linq;
using InternalDataHelper = Mediachase.Commerce.Catalog.Internal.CatalogDataHelper;

namespace Mediachase.Commerce.Catalog.Data
{
    /// <summary>
    /// Reads the codes and ids of catalog nodes.
    /// </summary>
    public static class CatalogNodeAdmin
    {
        /// <summary>
        /// Gets the ids of the nodes with the given codes; unknown codes are left out.
        /// </summary>
        internal static IDictionary<string, int> GetNodeIdsByCodes(IEnumerable<string> codes)
        {
            return CatalogEntryAdmin.ReadPairs("calretec_CatalogNode_GetIdsByCodes", InternalDataHelper.CreateCatalogCodeIdTable(codes.Select(code => new CatalogCodeId(code))),
                reader => reader.GetString(1), reader => reader.GetInt32(0), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the codes of the nodes with the given ids; unknown ids are left out.
        /// </summary>
        internal static IDictionary<int, string> GetCodesByNodeIds(IEnumerable<int> ids)
        {
            return CatalogEntryAdmin.ReadPairs("calretec_CatalogNode_GetCodesByIds", InternalDataHelper.CreateCatalogCodeIdTable(ids.Select(id => new CatalogCodeId(id))),
                reader => reader.GetInt32(0), reader => reader.GetString(1), EqualityComparer<int>.Default);
        }
    }
}
