using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Wrapper for external object that does not implement <see cref="IPathTemplateSource"/>
    /// interface but has <c>public PropertyInfo this[string]</c> property.
    /// </summary>
    public class PathTemplateSource : IPathTemplateSource
    {
        #region Private field and constructors

        /// <summary>
        /// Either an IDictionary or any object with a public string indexer.
        /// </summary>
        private object _innerValues;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new <see cref="PathTemplateSource"/> instance using
        /// default <see cref="NameValueCollection"/> container.
        /// </summary>
        public PathTemplateSource() : this(new NameValueCollection()) { }

        /// <summary>
        /// Creates a new <see cref="PathTemplateSource"/> instance from
        /// an external source container.
        /// </summary>
        /// <param name="externalSource">Container where the values will be taken to resolve values.
        /// It should not be null.</param>
        public PathTemplateSource(object externalSource)
        {
            if (externalSource == null) throw new ArgumentNullException("externalSource");

            _innerValues = externalSource;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Container where the values will be taken to resolve values.
        /// It should not be null.
        /// </summary>
        /// <returns></returns>
        protected object InnerValues
        {
            // The setter does not repeat the constructor's null check.
            get { return _innerValues; }
            set { _innerValues = value; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets a value for a given key.
        /// </summary>
        /// <param name="key">Key for which to get value</param>
        /// <returns></returns>
        public virtual object GetValue(string key)
        {
            // Dictionaries are read directly; other containers go through reflection on their
            // string indexer every call.
            if (_innerValues is IDictionary)
                return ((IDictionary)_innerValues)[key];
            else
                return this.GetItemPropertyInfo().GetValue(_innerValues, new object[] { key });
        }

        /// <summary>
        /// Resolve Item property info.
        /// </summary>
        /// <returns></returns>
        protected virtual PropertyInfo GetItemPropertyInfo()
        {
            // C# indexers compile to a property named "Item", so this finds this[string]; an
            // indexer renamed with IndexerName is not found.
            PropertyInfo propInfo = this._innerValues.GetType().GetProperty("Item",
                                                        BindingFlags.Public | BindingFlags.Instance,
                                                        null, null, new Type[] { typeof(string) },
                                                        null);

            // Thrown on the first lookup rather than at construction, so a wrong container passes
            // the constructor.
            if (propInfo == null)
                throw new ArgumentException("The externalSource doesn't support Item[string name] property.");

            return propInfo;
        }
        #endregion

        #region Implementation of interfaces

        /// <summary>
        /// Explicit implementation forwards to the virtual method so overrides also apply through
        /// the interface.
        /// </summary>
        object IPathTemplateSource.GetValue(string key)
        {
            return GetValue(key);
        }
        #endregion
    }
}
