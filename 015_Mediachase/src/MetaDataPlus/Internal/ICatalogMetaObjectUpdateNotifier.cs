using System.Collections.Generic;

namespace Mediachase.MetaDataPlus.Internal
{
    /// <summary>
    /// Implementors's interface is used for sending notifications to registered objects in catalog for new version of metaobjects that have been created
    /// </summary>
    public interface ICatalogMetaObjectUpdateNotifier
    {
        /// <summary>
        /// Provide entries which were updated
        /// </summary>
        /// <param name="entryIds">The entry IDS.</param>
		void EntriesUpdated(IEnumerable<int> entryIds);
        
        /// <summary>
        /// Provide nodes which were updated
        /// </summary>
        /// <param name="nodeIds">The node IDS.</param>
        void NodesUpdated(IEnumerable<int> nodeIds);
    }
}
