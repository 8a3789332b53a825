/*
 * Enables the left-menu undo command only when the "changed" argument parses as true; an element
 * that is not a CommandParameters leaves it disabled.
 */
using System;

using Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	public class UndoLeftMenuItemEnableHandler : ICommandEnableHandler
	{
		#region ICommandEnableHandler Members

		public bool IsEnable(object Sender, object Element)
		{
			bool retVal = false;

			if (Element is CommandParameters)
			{
				CommandParameters cp = (CommandParameters)Element;

				if (!cp.CommandArguments.ContainsKey("changed"))
				{
					// A missing "changed" argument is treated as a caller error and throws, rather
					// than disabling the command.
					throw new ArgumentException("changed is null for UndoLeftMenuItemEnableHandler");
				}

				// Boolean.Parse accepts "True" or "False" in any letter case, and throws on
				// anything else.
				retVal = Boolean.Parse(cp.CommandArguments["changed"]);
			}

			return retVal;
		}

		#endregion
	}
}
