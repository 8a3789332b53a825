using System;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Data.Provider;

namespace Mediachase.BusinessFoundation.Data.Meta
{
    /// <summary>
    /// Provides data for meta object extension events.
    /// </summary>
    public class MetaObjectExtensionEventArgs : EventArgs
    {
        private MetaObject _object;

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <value>The object.</value>
        public MetaObject Object
        {
            get { return _object; }
            // Protected so that derived argument types can replace the object while handlers can
            // only read it.
            protected set { _object = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaObjectExtensionEventArgs"/> class.
        /// </summary>
        /// <param name="ownerObject">The owner object.</param>
        public MetaObjectExtensionEventArgs(MetaObject ownerObject)
        {
            _object = ownerObject;
        }
    }
}
