/*
 * Serializable table filter mode; Deny is zero and so is the default.
 */
using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[Serializable]
	public enum TableFilterType
	{
		Deny = 0,
		Allow = 1
	}
}
