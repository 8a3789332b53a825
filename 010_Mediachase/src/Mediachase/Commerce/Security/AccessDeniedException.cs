/*
 * Defines an exception for denied access that derives from the EPiServer exception type and hands
 * each constructor's arguments straight to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Security
{
    [Serializable]
    public class AccessDeniedException : EPiServer.Core.EPiServerException
    {
        public AccessDeniedException()
            : base()
        {
        }

        public AccessDeniedException(string message)
            : base(message)
        {
        }

        public AccessDeniedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, which the Serializable attribute relies on.
        /// </summary>
        protected AccessDeniedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}
