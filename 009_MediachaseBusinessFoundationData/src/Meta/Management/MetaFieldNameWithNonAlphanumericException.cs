using System;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <summary>
    /// Thrown when a meta field name is not a valid name (letters, digits and underscores).
    /// </summary>
    [Serializable]
    public class MetaFieldNameWithNonAlphanumericException : MetaException
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="MetaFieldNameWithNonAlphanumericException"/> class.
        /// </summary>
        public MetaFieldNameWithNonAlphanumericException() : base("Meta field name contains non-alphanumeric characters.") { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaFieldNameWithNonAlphanumericException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
		protected MetaFieldNameWithNonAlphanumericException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
