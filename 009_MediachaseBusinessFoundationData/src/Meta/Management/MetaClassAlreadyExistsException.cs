using System;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <summary>
    /// Thrown when a meta class with the same name already exists.
    /// </summary>
    [Serializable]
    public class MetaClassAlreadyExistsException : MetaException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetaClassAlreadyExistsException"/> class.
        /// </summary>
        public MetaClassAlreadyExistsException()
            : base("Meta class already exists.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaClassAlreadyExistsException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public MetaClassAlreadyExistsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaClassAlreadyExistsException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        public MetaClassAlreadyExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaClassAlreadyExistsException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected MetaClassAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
