/*
 * An exception type with the standard constructors; the protected one lets the exception be
 * rebuilt by serialization. Nothing in it checks whether a field map already exists.
 */
using System;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[Serializable()]
	public class MetaFieldMapAlreadyExistsException : Exception
	{
		public MetaFieldMapAlreadyExistsException()
			: base()
		{
		}

		public MetaFieldMapAlreadyExistsException(string message)
			: base(message)
		{
		}

		public MetaFieldMapAlreadyExistsException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected MetaFieldMapAlreadyExistsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
