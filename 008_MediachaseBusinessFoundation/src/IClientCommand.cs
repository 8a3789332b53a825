using System;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Client command description: a type name plus fixed parameters passed along as is.
	/// </summary>
	public interface IClientCommand
	{
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		string Type { get; set; }

		/// <summary>
		/// Gets or sets the static params.
		/// </summary>
		/// <value>The static params.</value>
		Dictionary<string, object> staticParams { get; set; }
	}
}
