using System;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Serializable, with the serialization constructor, so the exception can cross remoting or
	/// AppDomain boundaries.
	/// </summary>
	[Serializable]
	public class BlobAuthDenyException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BlobAuthDenyException"/> class.
		/// </summary>
		public BlobAuthDenyException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobAuthDenyException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public BlobAuthDenyException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobAuthDenyException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception</param>
		public BlobAuthDenyException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobAuthDenyException"/> class.
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context</param>
		protected BlobAuthDenyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) : base(info, context)
		{
		}
	}
}
