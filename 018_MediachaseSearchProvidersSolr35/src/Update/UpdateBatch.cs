using System.Xml.Linq;
using System.Collections.Generic;

namespace Mediachase.Search.Providers.Solr35.Update
{
    /// <summary>Encapsulates modifications to the index to be submitted in a batch.</summary>
    internal class UpdateBatch
    {
        /// <summary>Stores the lock object for this batch.</summary>
        private object batchLock;

        /// <summary>Stores the delete queries to be included in the batch.</summary>
        private List<string> pendingDeletes;

        /// <summary>Stores the add/update documents to be included in the batch.</summary>
        private List<XElement> pendingAdds;

        /// <summary>The size of the batch including adds and deletes.</summary>
        public int BatchSize
        {
            get
            {
                // This counts delete queries and documents to add, not documents removed by those
                // queries.
                return pendingDeletes.Count + pendingAdds.Count;
            }
        }

        /// <summary>Gets the lock object for this batch.</summary>
        public object Lock
        {
            get
            {
                return batchLock;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="UpdateBatch"/> class.</summary>
        public UpdateBatch()
        {
            this.batchLock = new object();
            this.pendingDeletes = new List<string>();
            this.pendingAdds = new List<XElement>();
        }

        /// <summary>Deletes documents in the index matching the given query.</summary>
        /// <param name="query">A valid query.</param>
        public void DeleteByQuery(string query)
        {
            this.DeleteByQuery(query, false);
        }

        /// <summary>Deletes documents in the index matching the given query.</summary>
        /// <param name="query">A valid query.</param>
        /// <param name="clearOtherDeletes">Setting this to <see langword="true" /> will clear any other deletes that might already be in the batch</param>
        public void DeleteByQuery(string query, bool clearOtherDeletes)
        {
            // Clearing first lets a broad delete, such as delete-all, replace narrower deletes
            // that would be made redundant.
            if (clearOtherDeletes)
            {
                this.pendingDeletes.Clear();
            }

            this.pendingDeletes.Add(query);
        }

        /// <summary>Appends a new or updated document to the batch.</summary>
        /// <param name="document">The document to be added or updated.</param>
        /// <param name="appName">Sets the name of the application submitting the update. In some cases specific applications or data may be targeted for different subsets of apps.</param>
        public void AddOrUpdate(ISearchDocument document, string appName)
        {
            // The document is serialized now, so changes made to it later are not sent.
            this.pendingAdds.Add(DocumentSerializer.Serialize(document, appName));
        }

        /// <summary>Builds a batch of modifications to be submitted to the server.</summary>
        /// <param name="commitWithin">Determines how quickly the modifications will be visible to searches.</param>
        /// <returns>A batch of index updates or <see langword="null" /> if the batch is empty.</returns>
        public string GetBatch(int? commitWithin)
        {
            bool hasDeletes = this.pendingDeletes.Count > 0;
            bool hasAdds = this.pendingAdds.Count > 0;

            // Returning null instead of an empty update element lets callers skip the request.
            if (!hasDeletes && !hasAdds)
            {
                return null;
            }

            var batch = new XElement("update");

            // Deletes are written before adds, so the server runs them first. A document that is
            // deleted and then re-added in the same batch stays in the index.
            if (hasDeletes)
            {
                batch.Add(this.GetDeleteElement());
            }

            if (hasAdds)
            {
                batch.Add(this.GetAddElement(commitWithin));
            }
            else if (commitWithin.HasValue)
            {
                // With no adds there is nowhere to put commitWithin, so a plain commit is sent
                // instead when a commit time was requested.
                batch.Add(new XElement("commit"));
            }

            return batch.ToString();
        }

        /// <summary>Clear any pending deletes and adds from the batch.</summary>
        public void ClearBatch()
        {
            this.pendingDeletes.Clear();
            this.pendingAdds.Clear();
        }

        /// <summary>Builds the delete element of the update batch.</summary>
        /// <returns>The XML.</returns>
        private XElement GetDeleteElement()
        {
            var element = new XElement("delete");

            foreach (string query in this.pendingDeletes)
            {
                element.Add(new XElement("query", query));
            }

            return element;
        }

        /// <summary>Builds the add element of the update batch.</summary>
        /// <param name="commitWithin">Determines how quickly the modifications will be visible to searches.</param>
        /// <returns>The XML.</returns>
        private XElement GetAddElement(int? commitWithin)
        {
            var element = new XElement("add");

            if (commitWithin.HasValue)
            {
                // commitWithin is in milliseconds and is placed only on the add element.
                element.Add(new XAttribute("commitWithin", commitWithin.Value.ToString()));
            }

            foreach (var doc in this.pendingAdds)
            {
                element.Add(doc);
            }

            return element;
        }
    }
}
