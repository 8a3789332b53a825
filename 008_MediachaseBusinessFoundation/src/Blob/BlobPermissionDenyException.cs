using System;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Serializable, with the serialization constructor, so the exception can cross remoting or
	/// AppDomain boundaries.
	/// </summary>
	[Serializable]
	public class BlobPermissionDenyException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BlobPermissionDenyException"/> class.
		/// </summary>
		public BlobPermissionDenyException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobPermissionDenyException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public BlobPermissionDenyException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobPermissionDenyException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception</param>
		public BlobPermissionDenyException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobPermissionDenyException"/> class.
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context</param>
		protected BlobPermissionDenyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) : base(info, context)
		{
		}
	}
}
