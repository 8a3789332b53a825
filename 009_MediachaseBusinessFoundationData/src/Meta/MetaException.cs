using System;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Represents meta exceptions.
	/// </summary>
	[Serializable]
	public class MetaException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaException"/> class.
		/// </summary>
		public MetaException()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public MetaException(string message)
			: base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner.</param>
		public MetaException(string message, Exception inner)
			: base(message, inner)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaException"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		protected MetaException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
