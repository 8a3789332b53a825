/*
 * Serializes an item into one or more binary-formatted byte arrays, keeping each at or under
 * MaxMessageSize where splitting allows. Each ItemCloner reads one collection from an item and
 * builds a copy of the item that holds a given part of that collection. When a serialized item is
 * too large, clones carrying slices of a collection are made and each is serialized again
 * recursively. The first oversized pass clones once per cloner, then continues with that cloner
 * alone; recursion ends when a piece fits or stops shrinking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using EPiServer.Framework;
using EPiServer.Logging;

namespace Mediachase.Commerce.Serialization
{
    internal class RemoteEventDataSerializer<TItem, TCollectionItem>
    {
        /// <summary>
        /// Pairs a reader for one collection inside an item with a factory that copies the item
        /// around a subset of that collection; both delegates are required.
        /// </summary>
        public class ItemCloner
        {
            private readonly Func<TItem, IEnumerable<TCollectionItem>> _collectionAccessor;

            private readonly Func<TItem, IEnumerable<TCollectionItem>, TItem> _cloneCreator;

            public ItemCloner(Func<TItem, IEnumerable<TCollectionItem>> collectionAccessor, Func<TItem, IEnumerable<TCollectionItem>, TItem> cloneCreator)
            {
                Validator.ThrowIfNull(nameof(collectionAccessor), collectionAccessor);
                Validator.ThrowIfNull(nameof(cloneCreator), cloneCreator);

                _collectionAccessor = collectionAccessor;
                _cloneCreator = cloneCreator;
            }

            public IEnumerable<TCollectionItem> GetCollection(TItem instance)
            {
                return _collectionAccessor(instance);
            }

            public TItem CreateClone(TItem original, IEnumerable<TCollectionItem> collection)
            {
                return _cloneCreator(original, collection);
            }
        }

        private static readonly ILogger Log = LogManager.GetLogger(typeof(RemoteEventDataSerializer<TItem, TCollectionItem>));

        /// <summary>
        /// Upper size in bytes for each serialized piece before splitting is tried.
        /// </summary>
        public const int MaxMessageSize = 245760;

        private readonly ItemCloner[] _itemCloners;

        public RemoteEventDataSerializer(IEnumerable<ItemCloner> itemCloners)
        {
            Validator.ThrowIfNull(nameof(itemCloners), itemCloners);

            if (!itemCloners.Any())
            {
                throw new ArgumentException("itemCloners must contain at least one element.", nameof(itemCloners));
            }

            _itemCloners = itemCloners.ToArray();
        }

        public IEnumerable<byte[]> Serialize(TItem instance)
        {
            Validator.ThrowIfNull(nameof(instance), instance);

            // Passing int.MaxValue as the previous size means the first oversized result is always
            // split rather than returned as is.
            return SplitRecursive(instance, int.MaxValue, _itemCloners);
        }

        private IEnumerable<byte[]> SplitRecursive(TItem instance, int previousSize, params ItemCloner[] itemCloners)
        {
            var serialized = DoSerialize(instance);
            var size = serialized.Length;

            if (size <= MaxMessageSize)
            {
                yield return serialized;
            }
            else if (size >= previousSize)
            {
                // A split piece that is no smaller than its parent is emitted oversized, since
                // splitting it further would not converge.
                Log.Warning("Unable to achieve smaller serialized data size by splitting data. Stopping recursion and returning data with current size.");
                yield return serialized;
            }
            else
            {
                if (itemCloners.Length > 1)
                {
                    // Each cloner first yields one clone holding its whole collection, and that
                    // clone is then split only by that cloner.
                    foreach (var currentItemCloner in itemCloners)
                    {
                        foreach (var item in Split(instance, currentItemCloner, 1))
                        {
                            foreach (var serializedItem in SplitRecursive(item, int.MaxValue, currentItemCloner))
                            {
                                yield return serializedItem;
                            }
                        }
                    }
                }
                else
                {
                    var singleItemCloner = itemCloners[0];
                    // For example, 500000 bytes gives 500000 / 245760 + 1 = 3 chunks.
                    var chunks = EstimageMessageCount(size);
                    foreach (var item in Split(instance, singleItemCloner, chunks))
                    {
                        foreach (var serializedItem in SplitRecursive(item, size, singleItemCloner))
                        {
                            yield return serializedItem;
                        }
                    }
                }
            }
        }

        private static IEnumerable<TItem> Split(TItem instance, ItemCloner itemCloner, int chunks)
        {
            var collection = itemCloner.GetCollection(instance);
            // An empty collection yields no clones, so nothing is emitted for that item.
            if (!collection.Any())
            {
                yield break;
            }

            // The +1 keeps the size at least one; with 10 elements and 3 chunks it is 4, giving
            // pieces of 4, 4 and 2.
            var chunkSize = (collection.Count() / chunks) + 1;
            foreach (var chunk in Chunk(collection, chunkSize))
            {
                yield return itemCloner.CreateClone(instance, chunk);
            }
        }

        private static int EstimageMessageCount(int dataSize)
        {
            return (dataSize / MaxMessageSize) + 1;
        }

        private static IEnumerable<IEnumerable<TCollectionItem>> Chunk(IEnumerable<TCollectionItem> source, int chunkSize)
        {
            while (source.Any())
            {
                // Chunks are deferred Take and Skip queries, so the source is enumerated again for
                // each Any check and each chunk.
                yield return source.Take(chunkSize);
                source = source.Skip(chunkSize);
            }
        }

        private static byte[] DoSerialize(TItem instance)
        {
            var formatter = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                formatter.Serialize(ms, instance);
                return ms.ToArray();
            }
        }
    }
}
