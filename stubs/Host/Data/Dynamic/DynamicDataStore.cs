// Stands in for the CMS host framework: a dynamic data store, holding copies of the saved objects in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace EPiServer.Data.Dynamic
{
    /// <summary>
    /// Saving keeps a shallow copy of the object under its identity: the <see cref="IDynamicData.Id"/>,
    /// else a Guid property named Id (set when empty), else an identity remembered for the instance.
    /// Loading returns fresh copies, so changes are kept only when saved.
    /// </summary>
    public class DynamicDataStore : IDisposable
    {
        private static readonly MethodInfo Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly object _lock = new object();
        private readonly Dictionary<Guid, object> _items = new Dictionary<Guid, object>();
        private readonly ConditionalWeakTable<object, Identity> _instanceIds = new ConditionalWeakTable<object, Identity>();

        internal DynamicDataStore(string name)
        {
            Name = name;
            Definition = new StoreDefinition();
        }

        /// <summary>Gets the store's name.</summary>
        public string Name { get; }

        /// <summary>Gets the definition of the store's layout.</summary>
        internal StoreDefinition Definition { get; }

        /// <summary>Saves a copy of <paramref name="value"/> and returns its identity.</summary>
        public Identity Save(object value)
        {
            var id = GetIdentity(value, true);
            lock (_lock)
            {
                _items[id.ExternalId] = Clone.Invoke(value, null);
            }
            return id;
        }

        /// <summary>Loads every saved object of type <typeparamref name="T"/>.</summary>
        public IEnumerable<T> LoadAll<T>()
        {
            return Snapshot().OfType<T>().ToList();
        }

        /// <summary>Queries the saved objects of type <typeparamref name="T"/>.</summary>
        public IQueryable<T> Items<T>()
        {
            return LoadAll<T>().AsQueryable();
        }

        /// <summary>Finds the saved objects of type <typeparamref name="T"/> whose property <paramref name="propertyName"/> equals <paramref name="value"/>.</summary>
        public IEnumerable<T> Find<T>(string propertyName, object value)
        {
            return Find(propertyName, value).OfType<T>().ToList();
        }

        /// <summary>Finds the saved objects whose property <paramref name="propertyName"/> equals <paramref name="value"/>.</summary>
        public IEnumerable<object> Find(string propertyName, object value)
        {
            return Snapshot().Where(o => Equals(o.GetType().GetProperty(propertyName)?.GetValue(o), value)).ToList();
        }

        /// <summary>Deletes the saved object with the identity of <paramref name="value"/>.</summary>
        public void Delete(object value)
        {
            var id = value as Identity ?? (value is Guid ? new Identity((Guid)value) : GetIdentity(value, false));
            if (id == null)
            {
                return;
            }
            lock (_lock)
            {
                _items.Remove(id.ExternalId);
            }
        }

        public void Dispose()
        {
        }

        private List<object> Snapshot()
        {
            lock (_lock)
            {
                return _items.Select(item =>
                {
                    var copy = Clone.Invoke(item.Value, null);
                    _instanceIds.Add(copy, new Identity(item.Key));
                    return copy;
                }).ToList();
            }
        }

        private Identity GetIdentity(object value, bool assign)
        {
            var dynamicData = value as IDynamicData;
            if (dynamicData != null)
            {
                if (dynamicData.Id == null && assign)
                {
                    dynamicData.Id = Identity.NewIdentity();
                }
                return dynamicData.Id;
            }
            var idProperty = value.GetType().GetProperty("Id");
            if (idProperty != null && idProperty.PropertyType == typeof(Guid))
            {
                var guid = (Guid)idProperty.GetValue(value);
                if (guid == Guid.Empty && assign && idProperty.CanWrite)
                {
                    guid = Guid.NewGuid();
                    idProperty.SetValue(value, guid);
                }
                return new Identity(guid);
            }
            Identity id;
            if (_instanceIds.TryGetValue(value, out id))
            {
                return id;
            }
            if (!assign)
            {
                return null;
            }
            id = Identity.NewIdentity();
            _instanceIds.Add(value, id);
            return id;
        }
    }
}
