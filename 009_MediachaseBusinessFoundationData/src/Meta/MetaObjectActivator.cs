using System;
using System.Collections.Generic;
using Microsoft.Extensions.Options;
using System.Data;
using System.Reflection;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Configuration;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Data.Provider;
using EPiServer.ServiceLocation;

namespace Mediachase.BusinessFoundation.Data.Meta
{
    /// <summary>
    /// Provides class instance creation helper methods.
    /// </summary>
    public static class MetaObjectActivator
    {
        #region Fields
        /// <summary>
        /// Read once by Initialize from the options and then only by the primary key overloads,
        /// which insert every newly built instance into the data context cache when this is true.
        /// </summary>
        private static bool _useCache = false;
        /// <summary>
        /// Lifetime in seconds given to items that InsertToCache adds without an explicit
        /// expiration; 30 means an item expires thirty seconds after it is inserted.
        /// </summary>
        private static int _cacheItemExpiration = 30;
        /// <summary>
        /// Factories are asked in list order and the first whose CanCreate accepts the class wins,
        /// so configured factories always come before the default one, which is appended last.
        /// </summary>
        private static List<IMetaObjectFactory> _factoryList = new List<IMetaObjectFactory>();
        private static DefaultMetaObjectFactory _defaultFactory = null;

        private static readonly Injected<IOptions<Mediachase.BusinessFoundation.Data.Meta.Configuration.MetaObjectOptions>> _metaObjectOptions = default(Injected<IOptions<Mediachase.BusinessFoundation.Data.Meta.Configuration.MetaObjectOptions>>);

        #endregion

        #region Internal Methods

        /// <summary>
        /// Initializes the resources required by <see cref="MetaObjectActivator"/>
        /// </summary>
        private static void Initialize()
        {
            // Unlocked fast path; a non-null default factory means configuration has already been
            // read, because it is assigned only after the factory list is fully built.
            if (_defaultFactory != null)
                return;

            lock (typeof(MetaObjectActivator))
            {
                // Checked again under the lock so that two threads racing past the first check do
                // not load the configured instances twice.
                if (_defaultFactory != null)
                    return;

                DefaultMetaObjectFactory defaultFactory = new DefaultMetaObjectFactory();

                // Without options the cache stays off with a 30 second expiration, and only an
                // empty default factory is registered.
                if (_metaObjectOptions.Service.Value != null)
                {
                    _useCache = _metaObjectOptions.Service.Value.UseCache;
                    _cacheItemExpiration = _metaObjectOptions.Service.Value.CacheItemExpiration;

                    // Mapping metaObjects and Instances
                    foreach (MetaObjectInstance instance in _metaObjectOptions.Service.Value.Instances)
                    {
                        string metaClass = instance.MetaClass;
                        // A configured type that implements IMetaObjectFactory becomes a factory
                        // of its own, while any other type is mapped to its meta class inside the
                        // default factory.
                        Type type = AssemblyUtil.LoadType(instance.Type);
                        if (typeof(IMetaObjectFactory).IsAssignableFrom(type))
                            _factoryList.Add((IMetaObjectFactory)Activator.CreateInstance(type));
                        else
                            defaultFactory.AddInstance(metaClass, type);
                    }
                }

                // Assigned only after every configured factory is in the list, because a non-null
                // value lets other threads skip the lock and read the list.
                _defaultFactory = defaultFactory;
                _factoryList.Add(_defaultFactory);
            }
        }

        /// <summary>
        /// True when any registered factory accepts the class; each caller has already run
        /// Initialize, so the list holds at least the default factory.
        /// </summary>
        private static bool CanCreateInstance(MetaClass metaClass)
        {
            foreach (IMetaObjectFactory factory in _factoryList)
            {
                if (factory.CanCreate(metaClass))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when no factory accepts the class, so callers check CanCreateInstance first
        /// and build a plain object otherwise.
        /// </summary>
        private static MetaObject CreateInstanceFromFactory(MetaClass metaClass)
        {
            foreach (IMetaObjectFactory factory in _factoryList)
            {
                if (factory.CanCreate(metaClass))
                    return factory.CreateInstance(metaClass);
            }

            return null;
        }

        private static MetaObject CreateInstanceFromFactory(MetaClass metaClass, PrimaryKeyId primaryKeyId)
        {
            foreach (IMetaObjectFactory factory in _factoryList)
            {
                if (factory.CanCreate(metaClass))
                    return factory.CreateInstance(metaClass, primaryKeyId);
            }

            return null;
        }

        private static MetaObject CreateInstanceFromFactory(MetaClass metaClass, CustomTableRow row)
        {
            foreach (IMetaObjectFactory factory in _factoryList)
            {
                if (factory.CanCreate(metaClass))
                    return factory.CreateInstance(metaClass, row);
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <param name="metaClassName">Meta class name.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static MetaObject CreateInstance(string metaClassName)
        {
            return CreateInstance<MetaObject>(metaClassName);
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <param name="metaClass">Meta class.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static MetaObject CreateInstance(MetaClass metaClass)
        {
            return CreateInstance<MetaObject>(metaClass);
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <param name="metaClassName">Meta class name.</param>
        /// <param name="primaryKeyId">The primary key ID.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static MetaObject CreateInstance(string metaClassName, PrimaryKeyId primaryKeyId)
        {
            return CreateInstance<MetaObject>(metaClassName, primaryKeyId);
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <param name="metaClass">Meta class.</param>
        /// <param name="primaryKeyId">The primary key ID.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static MetaObject CreateInstance(MetaClass metaClass, PrimaryKeyId primaryKeyId)
        {
            return CreateInstance<MetaObject>(metaClass, primaryKeyId);
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <param name="metaClassName">Meta class name.</param>
        /// <param name="row">Data row.</param>
        /// <returns></returns>
        public static MetaObject CreateInstance(string metaClassName, CustomTableRow row)
        {
            return CreateInstance<MetaObject>(metaClassName, row);
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <param name="metaClass">Meta class.</param>
        /// <param name="row">Data row.</param>
        /// <returns></returns>
        public static MetaObject CreateInstance(MetaClass metaClass, CustomTableRow row)
        {
            return CreateInstance<MetaObject>(metaClass, row);
        }

        /// <summary>
        /// Creates meta instances by given primary key ids.
        /// </summary>
        /// <param name="metaClassName">The meta class name.</param>
        /// <param name="primaryKeyIds">The primary key ids.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static MetaObject[] CreateInstances(string metaClassName, params PrimaryKeyId[] primaryKeyIds)
        {
            return CreateInstances(DataContext.Current.GetMetaClass(metaClassName), primaryKeyIds);
        }

        /// <summary>
        /// Creates meta instances by given primary key ids.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <param name="primaryKeyIds">The primary key ids.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static MetaObject[] CreateInstances(MetaClass metaClass, params PrimaryKeyId[] primaryKeyIds)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            if (primaryKeyIds.Length == 0)
                return new MetaObject[0];

            // Loads every requested key with a single IN filter; the returned order and count come
            // from the query, so keys with no row produce no element.
            return MetaObject.List(metaClass, new FilterElement("PrimaryKeyId", FilterElementType.In, primaryKeyIds));
        }

        /// <summary>
        /// Runs the batch script and turns each result set into objects of the matching meta class,
        /// so GetMetaClasses must list the classes in the same order as the script's result sets.
        /// </summary>
        public static MetaObject[] CreateInstances(BatchActivator batch)
        {
            if (batch == null)
                throw new ArgumentNullException("batch");

            if (batch.IsEmpty)
                return new MetaObject[0];

            List<MetaObject> metaObjectList = new List<MetaObject>();

            if (batch.BuildRequired)
                batch.Build();

            // With stored procedure optimization on, the script is kept as a temporary procedure
            // whose name is derived from the hash of the script text.
            if (DataHelper.UseSPOptimization)
            {
                string tempSP = DataHelper.GetTempSPListName("BatchActivator", batch.Script.ToString().GetHashCode());
                bool tryAgain = false;

                while (true)
                {
                    // Creates the temporary procedure if needed; it is checked again on every
                    // pass, so a retry after the procedure was dropped creates it anew.
                    DataHelper.CheckTempSP(tempSP, batch.Script.GetCreateSPScript(tempSP));

                    try
                    {
                        using (IDataReader reader = SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, tempSP, batch.Script.Parameters.ToArray()))
                        {
                            foreach (MetaClass metaClass in batch.GetMetaClasses())
                            {
                                // Reads every row of the current result set before moving on, then
                                // NextResult steps to the set that belongs to the next meta class.
                                while (reader.Read())
                                {
                                    CustomTableRow row = new CustomTableRow(metaClass.GetTableConfig(), reader);
                                    metaObjectList.Add(CreateInstance(metaClass, row));
                                }
                                reader.NextResult();
                            }
                        }
                    }
                    catch (Microsoft.Data.SqlClient.SqlException ex)
                    {
                        // The temporary procedure is dropped on any SQL error so that a damaged or
                        // stale copy is not reused by later calls.
                        DataHelper.RemoveTempSP(tempSP);

                        // Error 2812 is retried exactly once, after the procedure has been dropped
                        // and will be recreated; a second failure, or any other error, is
                        // rethrown.
                        if (ex.Number == 2812 && !tryAgain)
                        {
                            tryAgain = true;
                            continue;
                        }
                        else
                            throw;
                    }
                    catch
                    {
                        DataHelper.RemoveTempSP(tempSP);
                        throw;
                    }

                    // Reached only when reading succeeded, so the loop ends after one successful
                    // pass.
                    break;
                }
            }
            else
            {
                // Without the optimization the same script runs as plain text, and result sets are
                // mapped to meta classes in the same way.
                using (IDataReader reader = SqlHelper.ExecuteReader(SqlContext.Current, CommandType.Text, batch.Script.ToString(), batch.Script.Parameters.ToArray()))
                {
                    foreach (MetaClass metaClass in batch.GetMetaClasses())
                    {
                        while (reader.Read())
                        {
                            CustomTableRow row = new CustomTableRow(metaClass.GetTableConfig(), reader);
                            metaObjectList.Add(CreateInstance(metaClass, row));
                        }
                        reader.NextResult();
                    }
                }
            }

            return metaObjectList.ToArray();
        }

        #region Generic Methods

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <typeparam name="T">The type inherited from <see cref="MetaObject"/>.</typeparam>
        /// <param name="metaClassName">Meta class name.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static T CreateInstance<T>(string metaClassName) where T : MetaObject
        {
            return CreateInstance<T>(DataContext.Current.GetMetaClass(metaClassName));
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <typeparam name="T">The type inherited from <see cref="MetaObject"/>.</typeparam>
        /// <param name="metaClass">Meta class.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static T CreateInstance<T>(MetaClass metaClass) where T : MetaObject
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            Initialize();

            // A registered factory takes precedence over T, so the result is cast to T and will
            // throw if that factory builds an incompatible type.
            if (CanCreateInstance(metaClass))
                return (T)(object)CreateInstanceFromFactory(metaClass);

            if (typeof(T) == typeof(MetaObject))
                return (T)(object)new MetaObject(metaClass);

            // T must have a public constructor that takes a single MetaClass; otherwise Activator
            // throws at run time.
            return (T)Activator.CreateInstance(typeof(T), new object[] { metaClass });
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <typeparam name="T">The type inherited from <see cref="MetaObject"/>.</typeparam>
        /// <param name="metaClassName">Meta class name.</param>
        /// <param name="primaryKeyId">The primary key ID.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static T CreateInstance<T>(string metaClassName, PrimaryKeyId primaryKeyId) where T : MetaObject
        {
            return CreateInstance<T>(DataContext.Current.GetMetaClass(metaClassName), primaryKeyId);
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <typeparam name="T">The type inherited from <see cref="MetaObject"/>.</typeparam>
        /// <param name="metaClass">Meta class.</param>
        /// <param name="primaryKeyId">The primary key ID.</param>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static T CreateInstance<T>(MetaClass metaClass, PrimaryKeyId primaryKeyId) where T : MetaObject
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            Initialize();

            // The same key is used to look the object up in the cache, so a cached instance is
            // returned instead of a new one.
            string uKey = MetaObject.GetUniqueKey(metaClass.Name, primaryKeyId);
            // The "as T" cast makes a cached object of another type count as a cache miss, so a
            // fresh instance is built.
            T instance = DataContext.Current.Cache[uKey] as T;

            if (instance == null)
            {
                if (CanCreateInstance(metaClass))
                    instance = (T)(object)CreateInstanceFromFactory(metaClass, primaryKeyId);
                else if (typeof(T) == typeof(MetaObject))
                    instance = (T)(object)new MetaObject(metaClass, primaryKeyId);
                else
                    instance = (T)Activator.CreateInstance(typeof(T), new object[] { metaClass, primaryKeyId });

                // Only newly built instances are inserted; an instance taken from the cache keeps
                // its current expiration.
                if (_useCache)
                   InsertToCache(instance);
            }

            return instance;
        }


        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <typeparam name="T">The type inherited from <see cref="MetaObject"/>.</typeparam>
        /// <param name="metaClassName">Meta class name.</param>
        /// <param name="row">Data row.</param>
        /// <returns></returns>
        public static T CreateInstance<T>(string metaClassName, CustomTableRow row) where T : MetaObject
        {
            return CreateInstance<T>(DataContext.Current.GetMetaClass(metaClassName), row);
        }

        /// <summary>
        /// Creates an instance of the specified <see cref="MetaObject"/>.
        /// </summary>
        /// <typeparam name="T">The type inherited from <see cref="MetaObject"/>.</typeparam>
        /// <param name="metaClass">Meta class.</param>
        /// <param name="row">Data row.</param>
        /// <returns></returns>
        public static T CreateInstance<T>(MetaClass metaClass, CustomTableRow row) where T : MetaObject
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            // Row based creation never uses the cache, so each call returns a new object built
            // from the row.
            if (row == null)
                throw new ArgumentNullException("row");

            Initialize();

            if (CanCreateInstance(metaClass))
                return (T)(object)CreateInstanceFromFactory(metaClass, row);

            if (typeof(T) == typeof(MetaObject))
                return (T)(object)new MetaObject(metaClass, row, MetaObjectOptions.Default);

            // T must have a public constructor that takes (MetaClass, CustomTableRow,
            // MetaObjectOptions).
            return (T)Activator.CreateInstance(typeof(T), new object[] { metaClass, row, MetaObjectOptions.Default });
        }

        /// <summary>
        /// Creates meta instances by given primary key ids.
        /// </summary>
        /// <param name="metaClassName">The meta class name.</param>
        /// <param name="primaryKeyIds">The primary key ids.</param>
        /// <typeparam name="T">The type inherited from <see cref="MetaObject"/>.</typeparam>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static T[] CreateInstances<T>(string metaClassName, params PrimaryKeyId[] primaryKeyIds) where T : MetaObject
        {
            return CreateInstances<T>(DataContext.Current.GetMetaClass(metaClassName), primaryKeyIds);
        }

        /// <summary>
        /// Creates meta instances by given primary key ids.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <param name="primaryKeyIds">The primary key ids.</param>
        /// <typeparam name="T">The type inherited from <see cref="MetaObject"/>.</typeparam>
        /// <returns>Returns instance of <see cref="MetaObject"/>.</returns>
        public static T[] CreateInstances<T>(MetaClass metaClass, params PrimaryKeyId[] primaryKeyIds) where T : MetaObject
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            if (primaryKeyIds.Length == 0)
                return new T[0];

            return MetaObject.List<T>(metaClass, new FilterElement("PrimaryKeyId", FilterElementType.In, primaryKeyIds));
        }

        #endregion

        #region Additional Methods
        /// <summary>
        /// Adds an item to the <see cref="MetaObject"/>.
        /// </summary>
        /// <param name="metaObject">The object to be added.</param>
        /// <param name="absoluteExpiration">The time at which the added object expires.</param>
        /// <returns>
        /// The object returned by the cache as <see cref="MetaObject"/>, otherwise; null.
        /// </returns>
        public static MetaObject AddToCache(MetaObject metaObject, DateTime absoluteExpiration)
        {
            if (metaObject == null)
                throw new ArgumentNullException("metaObject");

            // The object's ToString() is the cache key, so it has to match the key lookups build
            // with GetUniqueKey.
            string uKey = metaObject.ToString();
            // Add, unlike Insert, keeps an entry that is already present; the value returned by
            // the cache is passed back cast to MetaObject, or null.
            return DataContext.Current.Cache.Add(
                uKey,
                metaObject,
                absoluteExpiration) as MetaObject;
        }

        /// <summary>
        /// Updates an existing meta object into the application's Cache
        /// </summary>
        /// <param name="metaObject">The object to store in the cache.</param>
        public static void InsertToCache(MetaObject metaObject)
        {
            if (metaObject == null)
                throw new ArgumentNullException("metaObject");

            string uKey = metaObject.ToString();
            // Replaces any existing entry and sets its absolute expiration to _cacheItemExpiration
            // seconds from the local current time.
            DataContext.Current.Cache.Insert (uKey, metaObject, DateTime.Now.AddSeconds (_cacheItemExpiration));
        }

        /// <summary>
        /// Updates an existing meta object into the application's Cache
        /// </summary>
        /// <param name="absoluteExpiration">The time at which the added object expires.</param>
        /// <param name="metaObject">The object to store in the cache.</param>
        public static void InsertToCache(MetaObject metaObject, DateTime absoluteExpiration)
        {
            if (metaObject == null)
                throw new ArgumentNullException("metaObject");

            string uKey = metaObject.ToString();
            DataContext.Current.Cache.Insert (uKey, metaObject, absoluteExpiration);
        }

        /// <summary>
        /// Removes the specified item from the application's Cache object..
        /// </summary>
        /// <param name="metaObject">The object to remove in the cache.</param>
        /// <returns></returns>
        public static MetaObject RemoveFromCache(MetaObject metaObject)
        {
            if (metaObject == null)
                throw new ArgumentNullException("metaObject");

            string uKey = metaObject.ToString();
            return DataContext.Current.Cache.Remove(uKey) as MetaObject;
        }
        #endregion
    }
}
