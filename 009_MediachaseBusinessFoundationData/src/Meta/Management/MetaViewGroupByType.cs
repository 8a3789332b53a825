using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Defines value assigned to GroupBy.Type
	/// </summary>
	public enum MetaViewGroupByType
	{
		/// <summary>
		/// Primary is zero and therefore the default type.
		/// </summary>
		Primary = 0,
		Secondary = 1,
		Total = 2
	}
}
