/*
 * Defines the base exception type IbnException and NotAvailableException, which derives from it;
 * each parameterless constructor supplies a default message, and the protected constructors taking
 * SerializationInfo let these [Serializable] types be rebuilt when deserialized.
 */
using System;

namespace Mediachase.BusinessFoundation.Core
{
	[Serializable]
	public class IbnException : Exception
	{
		public IbnException()
			: this("Ibn exception.")
		{
		}

		public IbnException(string message) : base(message) 
		{
		}

		public IbnException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected IbnException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// A handler that catches IbnException also catches this type, since it derives from it.
	/// </summary>
	[Serializable]
	public class NotAvailableException : IbnException
	{
		public NotAvailableException()
			: this("The feature is not available.")
		{
		}

		public NotAvailableException(string message)
			: base(message)
		{
		}

		public NotAvailableException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected NotAvailableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
