// Stands in for the CMS host framework: the named properties of a content item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace EPiServer.Core
{
    /// <summary>
    /// Holds the properties of a content item. A typed property declared on the content class (such as
    /// <c>public virtual XhtmlString MainBody { get; set; }</c>) shows here under its name and reads and
    /// writes that property, so both views of the content agree.
    /// </summary>
    [Serializable]
    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        private readonly List<PropertyData> _items = new List<PropertyData>();

        internal PropertyDataCollection(object owner)
        {
            if (owner != null)
            {
                foreach (var property in TypedProperties(owner.GetType()))
                {
                    _items.Add(new BoundProperty(owner, property));
                }
            }
        }

        public PropertyData this[string name]
        {
            get => Get(name);
            set
            {
                Remove(name);
                if (value != null)
                {
                    value.Name = name;
                    _items.Add(value);
                }
            }
        }

        public PropertyData Get(string name) => _items.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        private void Remove(string name) => _items.RemoveAll(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<PropertyData> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Copies the collection for a clone of its owner.</summary>
        internal PropertyDataCollection CopyFor(object owner)
        {
            var copy = new PropertyDataCollection(owner);
            foreach (var item in _items.Where(p => !(p is BoundProperty)))
            {
                copy._items.Add(item.CreateWritableClone());
            }
            return copy;
        }

        private static IEnumerable<PropertyInfo> TypedProperties(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                            && p.DeclaringType.Assembly != typeof(PropertyDataCollection).Assembly);

        [Serializable]
        private sealed class BoundProperty : PropertyData
        {
            private readonly object _owner;
            private readonly PropertyInfo _property;

            public BoundProperty(object owner, PropertyInfo property)
            {
                _owner = owner;
                _property = property;
                Name = property.Name;
            }

            public override object Value
            {
                get => _property.GetValue(_owner);
                set => _property.SetValue(_owner, value);
            }

            public override Type PropertyValueType => _property.PropertyType;
        }
    }
}
