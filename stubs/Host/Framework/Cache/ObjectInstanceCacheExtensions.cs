// Stands in for the CMS host framework: read-through helpers on the object cache.
using System;
using System.Threading;

namespace EPiServer.Framework.Cache
{
    public static class ObjectInstanceCacheExtensions
    {
        /// <summary>Returns the cached value, or loads it and caches it until removed.</summary>
        public static T ReadThrough<T>(this IObjectInstanceCache cache, string key, Func<T> load) where T : class
        {
            return cache.ReadThrough(key, load, x => null, ReadStrategy.Immediate, true);
        }

        /// <summary>Returns the cached value, or loads it and caches it with the policy (not cached when the policy is null).</summary>
        public static T ReadThrough<T>(this IObjectInstanceCache cache, string key, Func<T> load, Func<CacheEvictionPolicy> evictionPolicy) where T : class
        {
            return cache.ReadThrough(key, load, x => evictionPolicy?.Invoke(), ReadStrategy.Immediate, false);
        }

        /// <summary>Returns the cached value, or loads it and caches it with the policy made from the value.</summary>
        public static T ReadThrough<T>(this IObjectInstanceCache cache, string key, Func<T> load, Func<T, CacheEvictionPolicy> evictionPolicy) where T : class
        {
            return cache.ReadThrough(key, load, evictionPolicy, ReadStrategy.Immediate);
        }

        /// <summary>
        /// Returns the cached value, or loads it and caches it with the policy made from the value.
        /// With <see cref="ReadStrategy.Wait"/> other threads reading the key meanwhile wait for
        /// this load instead of loading too.
        /// </summary>
        public static T ReadThrough<T>(this IObjectInstanceCache cache, string key, Func<T> load, Func<T, CacheEvictionPolicy> evictionPolicy, ReadStrategy readStrategy) where T : class
        {
            return cache.ReadThrough(key, load, evictionPolicy, readStrategy, false);
        }

        /// <summary>Gets the cached value of type <typeparamref name="T"/>; with <see cref="ReadStrategy.Wait"/> waits for a load in progress.</summary>
        public static bool TryGet<T>(this IObjectInstanceCache cache, string key, ReadStrategy readStrategy, out T instance) where T : class
        {
            while (true)
            {
                var value = cache.Get(key);
                var pending = value as RefCountedEvent;
                if (pending == null || readStrategy != ReadStrategy.Wait || Equals(pending.Context, Thread.CurrentThread.ManagedThreadId))
                {
                    instance = value as T;
                    return instance != null;
                }
                if (pending.Wait() != SignalReason.ItemCached)
                {
                    instance = null;
                    return false;
                }
            }
        }

        private static T ReadThrough<T>(this IObjectInstanceCache cache, string key, Func<T> load, Func<T, CacheEvictionPolicy> evictionPolicy, ReadStrategy readStrategy, bool cacheWithoutPolicy) where T : class
        {
            T instance;
            if (cache.TryGet(key, readStrategy, out instance))
            {
                return instance;
            }

            RefCountedEvent pending = null;
            if (readStrategy == ReadStrategy.Wait)
            {
                pending = new RefCountedEvent(Thread.CurrentThread.ManagedThreadId);
                cache.Insert(key, pending, null);
            }
            try
            {
                instance = load();
                var policy = instance == null ? null : evictionPolicy?.Invoke(instance);
                if (instance != null && (policy != null || cacheWithoutPolicy))
                {
                    cache.Insert(key, instance, policy);
                }
                else if (pending != null)
                {
                    cache.Remove(key);
                }
                pending?.Signal(instance == null ? SignalReason.ItemIsNull : SignalReason.ItemCached);
                return instance;
            }
            catch
            {
                if (pending != null)
                {
                    cache.Remove(key);
                    pending.Signal(SignalReason.ExceptionThrown);
                }
                throw;
            }
        }
    }
}
