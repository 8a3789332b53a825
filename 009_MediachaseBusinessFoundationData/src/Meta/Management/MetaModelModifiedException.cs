/*
 * Exception type for a modified meta model with the four usual constructors. Each one, including
 * the serialization constructor, only passes its arguments on to MetaException.
 */
using System;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[Serializable]
	public class MetaModelModifiedException : MetaException
	{
		public MetaModelModifiedException()
			: base()
		{ }
		public MetaModelModifiedException(string message)
			: base(message)
		{ }
		public MetaModelModifiedException(string message, Exception inner)
			: base(message, inner)
		{ }
		protected MetaModelModifiedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
