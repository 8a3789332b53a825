/*
 * Caches the lookup from content guid to content id for one import and fills the cache lazily from
 * ContentGuidAdmin. Single lookups go through the cache first. Bulk lookups always query
 * ContentGuidAdmin and add only the entries the cache does not already hold.
 */
using System;
using System.Collections.Generic;
using Mediachase.Commerce.Catalog.Internal;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class ContentGuidToContentIdMap
    {
        private readonly Dictionary<Guid, int> _guidToContentIdMap;
        private readonly ContentGuidAdmin _contentGuidAdmin;

        public ContentGuidToContentIdMap(ContentGuidAdmin contentGuidAdmin)
        {
            _contentGuidAdmin = contentGuidAdmin;
            _guidToContentIdMap = new Dictionary<Guid, int>();
        }

        public virtual int GetContentIdByContentGuid(Guid? contentGuid)
        {
            var contentId = 0;

            // A null guid returns 0 without a lookup.
            if (!contentGuid.HasValue)
            {
                return contentId;
            }

            if (_guidToContentIdMap.TryGetValue(contentGuid.Value, out contentId))
            {
                return contentId;
            }

            // Whatever id the lookup returns is cached, 0 included, so a guid that is not found is
            // not queried again.
            contentId = _contentGuidAdmin.GetEntityIdByContentGuid(contentGuid.Value);

            _guidToContentIdMap.Add(contentGuid.Value, contentId);

            return contentId;
        }

        public virtual IDictionary<Guid, int> GetContentIdsByContentGuids(IEnumerable<Guid> contentGuids)
        {
            // The bulk result is returned as it came from ContentGuidAdmin, not read from the
            // cache.
            IDictionary<Guid, int> contentIdMap = _contentGuidAdmin.GetEntityIdsByContentGuids(contentGuids);

            foreach (var item in contentIdMap)
            {
                if (!_guidToContentIdMap.ContainsKey(item.Key))
                {
                    _guidToContentIdMap.Add(item.Key, item.Value);
                }
            }

            return contentIdMap;
        }
    }
}
