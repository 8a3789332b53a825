// Stands in for the CMS host framework: the object cache, kept in this process's memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EPiServer.Framework.Cache
{
    /// <summary>
    /// Keeps values in memory until their timeout passes, a file they depend on changes, or a
    /// cache key or master key they depend on is removed. There are no other servers, so remote
    /// removal does nothing here.
    /// </summary>
    public class MemoryObjectInstanceCache : ISynchronizedObjectInstanceCache
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();
        private readonly Dictionary<string, HashSet<string>> _dependents = new Dictionary<string, HashSet<string>>();

        public object Get(string key)
        {
            lock (_lock)
            {
                Entry entry;
                if (!_entries.TryGetValue(key, out entry))
                {
                    return null;
                }
                var now = DateTime.UtcNow;
                if (entry.IsStale(now))
                {
                    RemoveKey(key);
                    return null;
                }
                entry.LastRead = now;
                return entry.Value;
            }
        }

        public void Insert(string key, object value, CacheEvictionPolicy evictionPolicy)
        {
            lock (_lock)
            {
                RemoveKey(key);
                if (evictionPolicy != null && evictionPolicy.CacheKeys.Any(k => !_entries.ContainsKey(k)))
                {
                    // A value that depends on a key no longer cached is evicted at once.
                    return;
                }
                var now = DateTime.UtcNow;
                _entries[key] = new Entry(value, evictionPolicy, now);
                if (evictionPolicy == null)
                {
                    return;
                }
                foreach (var dependency in evictionPolicy.CacheKeys.Concat(evictionPolicy.MasterKeys))
                {
                    HashSet<string> dependents;
                    if (!_dependents.TryGetValue(dependency, out dependents))
                    {
                        dependents = new HashSet<string>();
                        _dependents[dependency] = dependents;
                    }
                    dependents.Add(key);
                }
            }
        }

        public void Remove(string key)
        {
            lock (_lock)
            {
                RemoveKey(key);
            }
        }

        public void RemoveLocal(string key)
        {
            Remove(key);
        }

        public void RemoveRemote(string key)
        {
        }

        private void RemoveKey(string key)
        {
            _entries.Remove(key);
            HashSet<string> dependents;
            if (_dependents.TryGetValue(key, out dependents))
            {
                _dependents.Remove(key);
                foreach (var dependent in dependents)
                {
                    RemoveKey(dependent);
                }
            }
        }

        private class Entry
        {
            private readonly DateTime _inserted;
            private readonly Dictionary<string, DateTime> _fileStamps;

            public Entry(object value, CacheEvictionPolicy policy, DateTime now)
            {
                Value = value;
                Policy = policy;
                _inserted = now;
                LastRead = now;
                _fileStamps = policy?.FileDependencies.ToDictionary(f => f, File.GetLastWriteTimeUtc);
            }

            public object Value { get; }

            public CacheEvictionPolicy Policy { get; }

            public DateTime LastRead { get; set; }

            public bool IsStale(DateTime now)
            {
                if (Policy == null)
                {
                    return false;
                }
                if (_fileStamps.Any(f => File.GetLastWriteTimeUtc(f.Key) != f.Value))
                {
                    return true;
                }
                if (Policy.Expiration <= TimeSpan.Zero || Policy.Expiration == TimeSpan.MaxValue)
                {
                    return false;
                }
                var from = Policy.TimeoutType == CacheTimeoutType.Sliding ? LastRead : _inserted;
                return now - from > Policy.Expiration;
            }
        }
    }
}
