using EPiServer.Core;
using EPiServer.Framework.Cache;
using System;
using System.Threading;

namespace Mediachase.MetaDataPlus.Extensions
{
	internal static class ObjectInstanceCacheExtensions
	{
		private const int _maxRetries = 10;

		public static bool TryGetWithWait<T>(this IObjectInstanceCache cache, string cacheKey, out T instance) where T : class
		{
			instance = default(T);
			for (var i = 0; i < _maxRetries; i++)
			{
				var value = cache.Get(cacheKey);
				instance = value as T;
				if (instance != null)
				{
					return true;
				}

				// Any other non-null value is neither T nor a pending load, which is treated as a
				// key conflict.
				var refCountedEvent = value as RefCountedEvent;
				if (refCountedEvent == null)
				{
					if (value != null)
					{
						throw new InvalidOperationException("Unknown object of type " +
															value.GetType().AssemblyQualifiedName +
															" found with cache key " + cacheKey + ". Expected type " +
															typeof(T).AssemblyQualifiedName);
					}

					return false;
				}

				// The event stores the loading thread's id, so a re-entrant read on the loading
				// thread would wait on itself forever.
				if ((int)refCountedEvent.Context == Thread.CurrentThread.ManagedThreadId)
				{
					throw new InvalidOperationException("Deadlock risk detected. Trying to read a page from the same thread that is already trying to read the same page.");
				}

				// Wait for CMS to clear the event from the cache, or wake us because the cached item was null or it got an exception.
				var reason = refCountedEvent.Wait();
				switch (reason)
				{
					// Loop again to read the cached value, or, after a failed load, to find an
					// empty key and return false.
					case SignalReason.ItemCached:
					case SignalReason.ExceptionThrown:
						break;
					// The loader got null and removed the key; instance is still null here, so
					// true with null means the value is absent.
					case SignalReason.ItemIsNull:
						return true;
					case SignalReason.Timeout:
						throw new TimeoutException("Timeout reading data");
					default:
						throw new InvalidOperationException("Unhandled SignalReason: " + reason);
				}
			}

			// Every attempt found another pending event, so the caller loads the value itself.
			return false;
		}

		public static T ReadThroughWithWait<T>(this ISynchronizedObjectInstanceCache cache, string cacheKey, Func<T> readValue, Func<T, CacheEvictionPolicy> evictionPolicy) where T : class
		{
			T instance;
			if (cache.TryGetWithWait(cacheKey, out instance))
			{
				return instance;
			}

			RefCountedEvent refCountedEvent = null;
			try
			{
				// Register an event in the cache, so that other threads/servers that request the same
				// cachekey will have to wait until an eventual value is there
				refCountedEvent = new RefCountedEvent(Thread.CurrentThread.ManagedThreadId);
				// The null policy is passed straight through; the event is replaced or removed
				// once loading finishes.
				cache.Insert(cacheKey, refCountedEvent, null);

				// Read the page from database or whatever was specified.
				instance = readValue();

				// Cache the outcome appropriately and signal the event to wake up other waiting threads/servers.
				// Order of the two is important to not get a spike in read operations on the cached object
				// when the event is signalled before the event is replaced by the real outcome.
				if (instance == null)
				{
					cache.RemoveLocal(cacheKey);
					refCountedEvent.Signal(SignalReason.ItemIsNull);
				}
				else
				{
					// A null policy, or a null policy result, means the value is returned but not
					// cached.
					if (evictionPolicy?.Invoke(instance) != null)
					{
						cache.Insert(cacheKey, instance, evictionPolicy(instance));
					}
					else if (cache.Get(cacheKey) is RefCountedEvent)
					{
						// Prevent a live-locked remove of the ref counted event.
						cache.RemoveLocal(cacheKey);
					}

					refCountedEvent.Signal(SignalReason.ItemCached);
				}

				return instance;
			}
			catch (Exception)
			{
				if (refCountedEvent != null)
				{
					// The caller might have inserted an instance that shall be returned directly rather than throwing an exception,
					// This is useful when the business logic is targeting the localized fallback page instead of the requested page.
					if(	cache.Get(cacheKey) == refCountedEvent)
					{
						cache.RemoveLocal(cacheKey);
					}

					// Waiters wake and retry the read instead of waiting until timeout.
					refCountedEvent.Signal(SignalReason.ExceptionThrown);
				}
			
				throw;
			}
		}
	}
}
