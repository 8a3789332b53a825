using System;
using Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	public class LeftMenuItemDeleteEnableHandler : ICommandEnableHandler
	{

		#region ICommandEnableHandler Members

		public bool IsEnable(object sender, object element)
		{
			bool retVal = false;

			if (element is CommandParameters)
			{
                CommandParameters cp = (CommandParameters)element;

			    const string cmChanged = "changed";
                const string cmAdded = "added";

                // At least one of the two flags must be supplied. Either one alone is accepted.
                if (!cp.CommandArguments.ContainsKey(cmAdded) && !cp.CommandArguments.ContainsKey(cmChanged))
                {
                    throw new ArgumentException("Missing \"added\" or \"changed\" command argument for LeftMenuItemEditEnableHandler");
                }
                

                // We're checking both args since the Command should be disabled UNLESS "added" is true, but if changed IS True, we override to be false since it 
                // should be cancelable for all items (including New ones).
                if (cp.CommandArguments.ContainsKey(cmChanged))
                {
                    // Boolean.Parse accepts only "True" or "False" (case-insensitive) and throws
                    // otherwise. The command is enabled if either flag is true. For example,
                    // added=False with changed=True enables it.
                    retVal = Boolean.Parse(cp.CommandArguments[cmChanged]);
                }

                if (!retVal && cp.CommandArguments.ContainsKey(cmAdded))
                {
                    retVal = Boolean.Parse(cp.CommandArguments[cmAdded]);
                }
			}

			return retVal;
		}

		#endregion
	}
}
