using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// The parameter values of a <see cref="MethodElement"/>, by name; kept in view state.
	/// </summary>
	[Serializable]
	public class MethodElementParams : Dictionary<string, object>
	{
		public MethodElementParams()
		{
		}

		protected MethodElementParams(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
