/*
 * Trigger method kinds, Condition (1) and Action (2); no member has the value zero.
 */
using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public enum TriggerMethodType
	{
		Condition = 1,
		Action = 2
	}
}
