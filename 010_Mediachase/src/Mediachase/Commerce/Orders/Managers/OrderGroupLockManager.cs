using System;
using System.Collections.Generic;
using System.Data;
using DateTimeHelper = Mediachase.Commerce.DateTimeConverters.DateTimeHandling;
using Mediachase.Data.Provider;


namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Manages OrderGroup locking.
    /// </summary>
    public static class OrderGroupLockManager
    {
        /// <summary>
        /// The cache prefix
        /// </summary>
        private const string CachePrefix = "lock";

        /// <summary>
        /// Determines whether the specified user holds the active lock on the specified order group.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <param name="userId">The customer id.</param>
        /// <returns>
        ///   <c>true</c> if the order group is locked by the specified user; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsUserHasLockedOrderGroup(int orderGroupId, Guid userId)
        {
            var ret = false;
            Guid? lockUserId;
            if (IsOrderGroupLocked(orderGroupId, out lockUserId))
            {
                ret = lockUserId == userId;
            }
            return ret;
        }

        /// <summary>
        /// Determines whether [is order group locked] [the specified order group id].
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <param name="customerId">The customer id.</param>
        /// <returns>
        ///   <c>true</c> if [is order group locked] [the specified order group id]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsOrderGroupLocked(int orderGroupId, out Guid? customerId)
        {
            customerId = null;
            var orderLock = GetOrderGroupActiveLock(orderGroupId);

            if (orderLock != null)
            {
                customerId = orderLock.CustomerId;
            }

            return orderLock != null;
        }

        /// <summary>
        /// Locks the order group.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <param name="userId">The user id.</param>
        public static void LockOrderGroup(int orderGroupId, Guid userId)
        {
            // Ids 0 and -1 are rejected before any lookup, so no lock row or cache entry is ever
            // made for an order group that has no real id.
            if (orderGroupId == -1 || orderGroupId == 0)
            {
                throw new ArgumentException("orderGroupId");
            }

            var orderLock = GetOrderGroupActiveLock(orderGroupId);
            if (orderLock == null)
            {
                //creates new lock
                CreateNewLock(orderGroupId, userId);
                return;
            }

            // Only the holder of the lock may extend it, and re-locking by the same user only
            // refreshes the timestamp instead of inserting a second row.
            if (orderLock.CustomerId == userId)
            {
                //extends current user lock
                RefreshLock(orderLock);
                return;
            }

            // Another user holds an active lock on this order group; the caller gets an
            // OperationCanceledException and the existing lock is left as it is.
            throw new OperationCanceledException("object already locked");
        }

        /// <summary>
        /// Unlocks the order group.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        public static void UnlockOrderGroup(int orderGroupId)
        {
            var orderLock = GetOrderGroupActiveLock(orderGroupId);

            if (orderLock != null)
            {
                Unlock(orderLock);
            }
        }

        /// <summary>
        /// Unlocks all user locks.
        /// </summary>
        /// <param name="userId">The user id.</param>
        public static void UnlockAllUserLocks(Guid userId)
        {
            // Each lock is released one at a time; if an Unlock call throws, the locks after it in
            // the list stay in place.
            foreach (var lck in ListAllActiveLocksForUser(userId))
            {
                Unlock(lck);
            }
        }

        /// <summary>
        /// Refreshes the order group lock.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        public static void RefreshOrderGroupLock(int orderGroupId)
        {
            var orderLock = GetOrderGroupActiveLock(orderGroupId);

            if (orderLock != null)
            {
                RefreshLock(orderLock);
            }
        }

        /// <summary>
        /// Creates the new lock.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <param name="userId">The user id.</param>
        /// <returns>OrderLock.</returns>
        private static OrderLock CreateNewLock(int orderGroupId, Guid userId)
        {
            var orderLock = new OrderLock();
            orderLock.OrderGroupId = orderGroupId;
            orderLock.CustomerId = userId;
            orderLock.Created = DateTime.UtcNow;

            var command = OrderDataHelper.CreateConfigDataCommand();
            command.CommandText = "[mc_OrderGroupLockInsert]";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("CustomerId", userId, DataParameterType.Guid));
            command.Parameters.Add(new DataParameter("Created", orderLock.Created, DataParameterType.DateTime));
            command.Parameters.Add(new DataParameter("OrderGroupId", orderGroupId, DataParameterType.Integer));
            command.Parameters.Add(new DataParameter("OrderLockId", DataParameterType.Integer) { Direction = ParameterDirection.Output });

            DataService.ExecuteNonExec(command);

            // The output parameter is read only after ExecuteNonExec, because the stored procedure
            // assigns the new lock id during execution.
            orderLock.OrderLockId = (int)command.Parameters["OrderLockId"].Value;

            string cacheKey = GetCacheKey(orderGroupId);
            CachedLockObject cachedObj = GetFromCache(cacheKey);
            // If an entry is already cached for this group, its InnerData is swapped in place, so
            // readers holding that cached object see the new lock at once.
            if (cachedObj == null)
            {
                // The per-key lock from OrderCache keeps the insert from racing with the insert in
                // GetOrderGroupActiveLock or the removal in Unlock for the same key.
                lock (OrderCache.GetLock(cacheKey))
                {
                    InsertToCache(cacheKey, new CachedLockObject(orderLock));
                }
            }
            else
            {
                cachedObj.InnerData = orderLock;
            }

            return orderLock;
        }

        /// <summary>
        /// Unlocks the specified order lock.
        /// </summary>
        /// <param name="orderLock">The order lock.</param>
        private static void Unlock(OrderLock orderLock)
        {
            // A null lock is ignored, so callers may pass whatever GetOrderGroupActiveLock
            // returned without checking it.
            if (orderLock != null)
            {
                string cacheKey = GetCacheKey(orderLock.OrderGroupId);
                // The cache entry is removed before the database row is deleted, so a later read
                // goes to the database rather than returning the lock that is being released.
                lock (OrderCache.GetLock(cacheKey))
                {
                    RemoveFromCache(cacheKey);
                }

                DataCommand command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = "[mc_OrderGroupLockDelete]";
                command.Parameters = new DataParameters();
                command.Parameters.Add(new DataParameter("OrderLockId", orderLock.OrderLockId, DataParameterType.Integer));

                DataService.ExecuteNonExec(command);
            }
        }

        /// <summary>
        /// Refreshes the lock.
        /// </summary>
        /// <param name="orderLock">The order lock.</param>
        /// <returns>OrderLock.</returns>
        private static OrderLock RefreshLock(OrderLock orderLock)
        {
            // Only the Created time changes; the same OrderLockId, customer and group are written
            // back, which extends the lock from now.
            orderLock.Created = DateTime.UtcNow;

            var command = OrderDataHelper.CreateConfigDataCommand();
            command.CommandText = "[mc_OrderGroupLockUpdate]";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("CustomerId", orderLock.CustomerId, DataParameterType.Guid));
            command.Parameters.Add(new DataParameter("Created", orderLock.Created, DataParameterType.DateTime));
            command.Parameters.Add(new DataParameter("OrderGroupId", orderLock.OrderGroupId, DataParameterType.Integer));
            command.Parameters.Add(new DataParameter("OrderLockId", orderLock.OrderLockId, DataParameterType.Integer));

            // The cached entry is not touched here, but this OrderLock object is the instance held
            // in the cache whenever it came from there, so its new Created value is already
            // visible through the cache.
            DataService.ExecuteNonExec(command);

            return orderLock;
        }

        /// <summary>
        /// Gets the order group lock.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <returns>OrderLock.</returns>
        private static OrderLock GetOrderGroupActiveLock(int orderGroupId)
        {
            string cacheKey = GetCacheKey(orderGroupId);
            CachedLockObject cachedObj = GetFromCache(cacheKey);
            // A cache hit returns the stored lock without going to the database; during the
            // one-minute cache lifetime, the database row is never checked again.
            if (cachedObj != null)
            {
                return cachedObj.InnerData;
            }

            // If the reader returns no row, nothing is cached and null is returned, so each call
            // for an unlocked group queries the database again.
            OrderLock orderLock = null;
            var command = OrderDataHelper.CreateConfigDataCommand();
            command.CommandText = "[calretec_OrderGroupLock_GetByOrderGroupId]";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("OrderGroupId", orderGroupId, DataParameterType.Integer));

            using (IDataReader reader = DataService.LoadReader(command).DataReader)
            {
                // Only the first row is read; any further rows for the same group are ignored.
                if (reader.Read())
                {
                    lock (OrderCache.GetLock(cacheKey))
                    {
                        orderLock = Deserialize(reader);
                        InsertToCache(cacheKey, new CachedLockObject(orderLock));
                    }
                }
            }
            return orderLock;
        }

        /// <summary>
        /// Listslocks for the user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>IEnumerable&lt;OrderLock&gt;.</returns>
        private static IEnumerable<OrderLock> ListAllActiveLocksForUser(Guid userId)
        {
            // This list is read straight from the database and skips the cache, so
            // UnlockAllUserLocks works on whatever the database currently holds for that user.
            List<OrderLock> list = new List<OrderLock>();
            var command = OrderDataHelper.CreateConfigDataCommand();
            command.CommandText = "[calretec_OrderGroupLock_ListByCustomerId]";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("CustomerId", userId, DataParameterType.Guid));

            using (IDataReader reader = DataService.LoadReader(command).DataReader)
            {
                while (reader.Read())
                {
                    list.Add(Deserialize(reader));
                }
            }
            return list;
        }

        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>OrderLock.</returns>
        private static OrderLock Deserialize(IDataReader reader)
        {
            return new OrderLock()
            {
                OrderLockId = (int)reader["OrderLockId"],
                OrderGroupId = (int)reader["OrderGroupId"],
                CustomerId = (Guid)reader["CustomerId"],
                Created = DateTimeHelper.ConvertDatabaseValue(reader["Created"]).Value
            };
        }

        /// <summary>
        /// Gets the cache key.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <returns>System.String.</returns>
        private static string GetCacheKey(int orderGroupId)
        {
            return OrderCache.CreateCacheKey(CachePrefix, orderGroupId.ToString());
        }

        /// <summary>
        /// Gets from cache.
        /// </summary>
        /// <param name="cacheKey">The cache key.</param>
        /// <returns>CachedLockObject.</returns>
        private static CachedLockObject GetFromCache(string cacheKey)
        {
            return OrderCache.Get(cacheKey) as CachedLockObject;
        }

        /// <summary>
        /// Inserts to cache.
        /// </summary>
        /// <param name="cacheKey">The cache key.</param>
        /// <param name="cachedObj">The cached obj.</param>
        private static void InsertToCache(string cacheKey, CachedLockObject cachedObj)
        {
            // Cached locks expire after one minute, after which the next lookup reloads the lock
            // from the database.
            OrderCache.Insert(cacheKey, cachedObj, TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Removes from cache.
        /// </summary>
        /// <param name="key">The key.</param>
        private static void RemoveFromCache(string key)
        {
            OrderCache.Remove(key);
        }

        /// <summary>
        /// The lock is wrapped in a mutable holder so that CreateNewLock can replace the cached
        /// lock in place without re-inserting the cache entry.
        /// </summary>
        private class CachedLockObject
        {
            public CachedLockObject(OrderLock innerData)
            {
                InnerData = innerData;
            }

            public OrderLock InnerData { get; set; }
        }
    }
}
