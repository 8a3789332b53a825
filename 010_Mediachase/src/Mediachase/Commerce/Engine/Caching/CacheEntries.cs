/*
 * Keeps one process-wide map from a full cache key to a CacheEntry whose object serves as that
 * key's lock, with a single ReaderWriterLockSlim guarding the map. GetLock creates the entry on
 * first request, so every caller asking for the same key gets the same lock object until Remove
 * drops it; a later GetLock then hands out a fresh object.
 */
namespace Mediachase.Commerce.Engine.Caching;
using System.Collections.Generic;
using System.Threading;

internal class CacheEntries
{
    /// <summary>
    /// _Entries is a dictionary that stores cache entry objects.  The key is the full cache key and its value is a
    /// cache entry object which holds the lock object for that key.
    /// </summary>
    private static readonly Dictionary<string, CacheEntry> _Entries = new Dictionary<string, CacheEntry>();
    private static readonly ReaderWriterLockSlim _Lock = new ReaderWriterLockSlim();

    /// <summary>
    /// Takes no lock itself; Get, GetLock and Remove call it only while holding _Lock.
    /// </summary>
    public static bool ContainsKey(string key)
    {
        return _Entries.ContainsKey(key);
    }

    public static CacheEntry Get(string key)
    {
        _Lock.EnterReadLock();

        try
        {
            if (ContainsKey(key))
            {
                return _Entries[key];
            }
        }
        finally
        {
            _Lock.ExitReadLock();
        }

        // Unknown keys give null here instead of creating an entry, unlike GetLock.
        return null;
    }

    public static object GetLock(string key)
    {
        CacheEntry entry = null;

        // Only one thread at a time can hold upgradeable mode, so the check and the Add below act
        // as one step and two callers cannot both add the same key, which would make Add throw.
        _Lock.EnterUpgradeableReadLock();
        try
        {
            if (ContainsKey(key))
            {
                entry = _Entries[key];
            }
            else
            {
                entry = new CacheEntry();

                _Lock.EnterWriteLock();
                try
                {
                    _Entries.Add(key, entry);
                }
                finally
                {
                    _Lock.ExitWriteLock();
                }
            }
        }
        finally
        {
            _Lock.ExitUpgradeableReadLock();
        }

        return entry.Lock;
    }

    public static void Remove(string key)
    {
        _Lock.EnterUpgradeableReadLock();

        try
        {
            // The write lock is taken only when the key exists, so removing an absent key is a
            // no-op.
            if (ContainsKey(key))
            {
                _Lock.EnterWriteLock();
                try
                {
                    _Entries.Remove(key);
                }
                finally
                {
                    _Lock.ExitWriteLock();
                }
            }
        }
        finally
        {
            _Lock.ExitUpgradeableReadLock();
        }
    }
}
