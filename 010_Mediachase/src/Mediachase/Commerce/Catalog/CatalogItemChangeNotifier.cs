using System.Collections.Generic;
using System.Data;
using System.Linq;
using EPiServer.Events.ChangeNotification;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Data;
using CatalogDataHelper = Mediachase.Commerce.Catalog.Internal.CatalogDataHelper;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Queues the changed catalog entries, in the commerce database, for the services that follow
    /// catalog changes (such as the search index).
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class CatalogItemChangeNotifier
    {
        /// <summary>
        /// Queues the entries with the given ids; ids of entries that no longer exist are left out.
        /// </summary>
        public virtual void NotifyChanges(IEnumerable<int> catalogEntryIds)
        {
            // The change handlers (such as a connector's record of changes) are told of the same ids.
            foreach (var handler in ServiceLocator.Current.GetAllInstances<CatalogItemChangeHandlerBase>())
            {
                handler.InsertChanges(catalogEntryIds);
            }
            var codes = CatalogEntryAdmin.GetCodesByEntryIds(catalogEntryIds.Distinct());
            NotifyChanges(codes.Select(pair => BulkChangeItem.ForChange(new CatalogEntryChange(pair.Key, pair.Value))));
        }

        /// <summary>
        /// Queues the changes, each once.
        /// </summary>
        public virtual void NotifyChanges(IEnumerable<IBulkChangeItem<CatalogEntryChange>> changes)
        {
            var items = new DataTable();
            items.Columns.Add("Item", typeof(string));
            foreach (var change in changes.Select(c => c.Item).Where(c => c != null).Distinct())
            {
                items.Rows.Add(change.GetQueueableString());
            }

            if (items.Rows.Count == 0)
            {
                return;
            }

            var command = CatalogDataHelper.CreateDataCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "calretec_ChangeNotification_Enqueue";
            command.Parameters.Add(new DataParameter("QueueName", nameof(CatalogEntryChange), DataParameterType.NVarChar));
            command.Parameters.Add(new DataParameter("Items", items));
            DataService.ExecuteNonExec(command);
        }
    }
}
