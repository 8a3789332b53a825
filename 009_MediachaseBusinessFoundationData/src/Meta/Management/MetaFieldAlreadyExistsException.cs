#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <SUMMARY>
    /// Exception that shows that trying to add a meta field with same name twice.
    /// </SUMMARY>
    [Serializable]
    public class MetaFieldAlreadyExistsException : MetaException
	{
        /// <SUMMARY>
        /// Default constructor with default message.
        /// </SUMMARY>
        public MetaFieldAlreadyExistsException() : base("Meta field already exists.") { }

        /// <SUMMARY>
        /// Constructor with custom message.
        /// </SUMMARY>
        /// <PARAM name="message">Custom message</PARAM>
		public MetaFieldAlreadyExistsException(string message) : base(message) { }

        /// <SUMMARY>
        /// Constructor that uses custom and inner exceptions.
        /// </SUMMARY>
        /// <PARAM name="message">Custom message</PARAM>
        /// <PARAM name="inner">Inner exception</PARAM>
        public MetaFieldAlreadyExistsException(string message, Exception inner) : base(message, inner) { }

        /// <SUMMARY>
        /// Constructor that is used for serialization/deserialization.
        /// </SUMMARY>
        /// <PARAM name="info">Serialization info.</PARAM>
        /// <PARAM name="context">Streaming context.</PARAM>
		protected MetaFieldAlreadyExistsException(SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
