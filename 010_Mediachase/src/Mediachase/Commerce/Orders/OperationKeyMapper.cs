/*
 * Converts between text like "0:a.b,1:c" and a map from an index to a sequence of key strings, and
 * edits that map in place. Parse fills a concurrent map and GetString writes it back, while the
 * remove and insert methods only change indexes that are already present.
 */
using EPiServer.ServiceLocation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Orders
{
    [ServiceConfiguration]
    internal class OperationKeyMapper
    {
        public void Parse(string operationKeyString, ConcurrentDictionary<int, IEnumerable<string>> operationKeysMap)
        {
            if (operationKeysMap == null)
            {
                throw new ArgumentNullException(nameof(operationKeysMap));
            }

            if (!String.IsNullOrEmpty(operationKeyString))
            {
                var indexGroups = operationKeyString.Split(',');
                foreach (var indexGroup in indexGroups)
                {
                    var split = indexGroup.Split(':');
                    // Each comma group splits into an index and dot-separated keys. The update
                    // delegate keeps the existing value, so a repeated index, or one already in
                    // the map, keeps its earlier keys. A group without a colon, or with a
                    // non-integer index, throws.
                    operationKeysMap.AddOrUpdate(int.Parse(split[0]), split[1].Split('.'), (k, v) => v);
                }
            }
        }

        public string GetString(IDictionary<int, IEnumerable<string>> operationKeysMap)
        {
            if (operationKeysMap == null)
            {
                throw new ArgumentNullException(nameof(operationKeysMap));
            }

            // {0:[a,b]} becomes "0:a.b", and an empty map gives an empty string.
            return String.Join(",",
                    operationKeysMap.Select(x => x.Key.ToString() + ":" + String.Join( ".", x.Value )));
        }

        public bool RemoveOperationKey(int index, string operationKey, IDictionary<int, IEnumerable<string>> operationKeysMap)
        {
            if (index < 0)
                throw new ArgumentException("index must be positive");
            if (!operationKeysMap.ContainsKey(index))
                return false;
            var operationKeys = operationKeysMap[index];
            if (operationKeys.Contains(operationKey))
            {
                // Except removes the key and also collapses any repeated keys left in the
                // sequence.
                operationKeysMap[index] = operationKeys.Except(new List<string> { operationKey });
                return true;
            }
            return false;
        }

        public bool InsertOperationKeys(int index, IEnumerable<string> operationKeys, IDictionary<int, IEnumerable<string>> operationKeysMap)
        {
            if (index < 0)
                throw new ArgumentException("index must be positive");
            if (!operationKeysMap.ContainsKey(index))
                return false;
            var currentOpkeys = operationKeysMap[index];
            // Union appends only the keys not already present, and an absent index is not created.
            operationKeysMap[index] = currentOpkeys.Union(operationKeys);
            return true;
        }
    }
}
