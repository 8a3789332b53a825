using System;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Represents meta exceptions.
	/// </summary>
	[Serializable]
	public class MetaIdentifierUniqueConstraintException : MetaException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaException"/> class.
		/// </summary>
		public MetaIdentifierUniqueConstraintException()
			: base("Cannot insert duplicate key in meta identifier field.")
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public MetaIdentifierUniqueConstraintException(string message)
			: base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner.</param>
		public MetaIdentifierUniqueConstraintException(string message, Exception inner)
			: base(message, inner)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaException"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		protected MetaIdentifierUniqueConstraintException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
