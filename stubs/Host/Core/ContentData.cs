// Stands in for the CMS host framework: the base of content classes, holding their properties.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public abstract class ContentData : IContentData
    {
        private PropertyDataCollection _property;

        protected ContentData()
        {
            _property = new PropertyDataCollection(this);
        }

        public PropertyDataCollection Property => _property;

        /// <summary>
        /// Gets or sets the value of the named property; null when there is no such property. Setting a
        /// name that is not yet a property adds it.
        /// </summary>
        public object this[string index]
        {
            get => _property.Get(index)?.Value;
            set
            {
                var property = _property.Get(index);
                if (property != null)
                {
                    property.Value = value;
                }
                else
                {
                    _property[index] = new PropertyObject(value);
                }
            }
        }

        public virtual ContentData CreateWritableClone()
        {
            var clone = (ContentData)MemberwiseClone();
            clone._property = _property.CopyFor(clone);
            return clone;
        }

        [Serializable]
        private sealed class PropertyObject : PropertyData
        {
            private object _value;

            public PropertyObject(object value)
            {
                _value = value;
            }

            public override object Value
            {
                get => _value;
                set => _value = value;
            }

            public override Type PropertyValueType => _value?.GetType() ?? typeof(object);
        }
    }
}
