/*
 * Defines three named integer check modes for customer security checks.
 */
using System;

namespace Mediachase.Commerce.Customers.Security
{
	/// <summary>
	/// Enum CustomerSecurityCheckMode
	/// </summary>
	public enum CustomerSecurityCheckMode
	{
		Undef = 0,
		DoNotAllowInheritRole = 1,
		AllowInheritRole = 2
	}
}
