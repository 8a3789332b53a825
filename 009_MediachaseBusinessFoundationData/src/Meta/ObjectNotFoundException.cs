using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// The exception that is thrown when an object is not found within the data source.
	/// </summary>
	[System.Serializable]
	public class ObjectNotFoundException : MetaObjectException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectNotFoundException"/> class.
		/// </summary>
		public ObjectNotFoundException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectNotFoundException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public ObjectNotFoundException(string message) : base(message) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectNotFoundException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public ObjectNotFoundException(string message, System.Exception inner) : base(message, inner) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectNotFoundException"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		protected ObjectNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
