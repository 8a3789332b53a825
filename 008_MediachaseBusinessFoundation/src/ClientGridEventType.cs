/*
 * Lists the two client grid event kinds: Postback and Action.
 */
using System;

namespace Mediachase.BusinessFoundation
{
	public enum ClientGridEventType
	{
		Postback,
		Action
	}
}
