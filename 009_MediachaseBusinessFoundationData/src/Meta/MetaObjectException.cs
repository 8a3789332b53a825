using System;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta
{
    /// <summary>
    /// This exception is thrown when error occurs in MetaObject .
    /// </summary>
    ///	<threadsafety static="true" instance="false" />
    [Serializable]
    public class MetaObjectException : Exception
    {
        #region MetaObjectException(s)
        /// <summary>
        /// Create MetaObjectException .
        /// </summary>
        public MetaObjectException ()
            : base ()
        {
        }

        /// <summary>
        /// Create MetaObjectException with specified Message.
        /// </summary>
        /// <param name="message">specified Message.</param>
        public MetaObjectException (string message)
            : base (message)
        {
        }

        /// <summary>
        /// Create MetaObjectException with specified Message and inner Exception .
        /// </summary>
        /// <param name="message">specified Message.</param>
        /// <param name="inner">specified inner Exception .</param>
        public MetaObjectException (string message, Exception inner)
            : base (message, inner)
        {
        }

        /// <summary>
        /// Create MetaObjectException with specified info and context.
        /// </summary>
        /// <param name="info">specified info.</param>
        /// <param name="context">specified context.</param>
        protected MetaObjectException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base (info, context)
        {
        }
        #endregion
    }
}
