using System;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Assets.ImportExport
{
    /// <summary>
    /// Catalog Item Type
    /// </summary>
    [Serializable, DataContract]
    public enum CatalogItemTypeEnum
    {
        /// <summary>
        /// The node
        /// </summary>
        Node,
        /// <summary>
        /// The entry
        /// </summary>
        Entry 
    }
}
