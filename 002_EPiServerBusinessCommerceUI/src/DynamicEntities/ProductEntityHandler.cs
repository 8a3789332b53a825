using System;
using System.Collections.Concurrent;

namespace EPiServer.Business.Commerce.DynamicEntities
{
    /// <summary>
    /// Hands out the one product entity for a page and a catalog entry, creating it on first use, so
    /// that a comment posted on it later resolves to the same entity.
    /// </summary>
    public class ProductEntityHandler
    {
        private static readonly ProductEntityHandler _instance = new ProductEntityHandler();
        private readonly ConcurrentDictionary<Tuple<Guid, int>, ProductEntity> _entities = new ConcurrentDictionary<Tuple<Guid, int>, ProductEntity>();

        public static ProductEntityHandler Instance
        {
            get { return _instance; }
        }

        public ProductEntity GetEntity(Guid pageId, int catalogEntryId)
        {
            return _entities.GetOrAdd(Tuple.Create(pageId, catalogEntryId), key => new ProductEntity(key.Item1, key.Item2));
        }
    }
}
