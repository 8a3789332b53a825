using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Defines outout level.
	/// </summary>
	[Flags]
	public enum AccessLevel
	{
		/// <summary>
		/// Not set; used for schema elements that are not defined in the model.
		/// </summary>
		None = 0,
		/// <summary>
		/// System objects.
		/// </summary>
		System = 1,
		/// <summary>
		/// Objects created by customer. They cannot be redistributed.
		/// </summary>
		Development = 2,
		/// <summary>
		/// Objects created by partners. These objects can be redistributed.
		/// </summary>
		Customization = 4
	}
}
