/*
 * Deletes a custom page when a command carries a "Uid" argument; other elements, or commands
 * without that argument, do nothing.
 */
using System;

using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customization;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	public class DeletePageHandler: ICommand
	{

		#region ICommand Members

		public void Invoke(object Sender, object Element)
		{
			if (Element is CommandParameters)
			{
				CommandParameters cp = (CommandParameters)Element;
				if (cp.CommandArguments.ContainsKey("Uid"))
				{
					// The Uid text must be in Guid format, or the Guid constructor throws before
					// any delete runs.
					CustomPageManager.DeleteCustomPage(new Guid(cp.CommandArguments["Uid"]));
				}
			}
		}

		#endregion
	}
}
