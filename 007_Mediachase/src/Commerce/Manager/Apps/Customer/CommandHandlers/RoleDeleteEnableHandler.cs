/*
 * Enables the role delete command unless the role named in the command parameters is the admin
 * role.
 */
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Security;


namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	public class RoleDeleteEnableHandler : CommandHandlerBase
	{
		#region ICommand Members
		public override bool IsEnable(object sender, object element)
		{
			bool result = base.IsEnable(sender, element);
			if (result)
			{
				// This runs only when the base check passes. A missing Name defaults to empty, and
				// the comparison ignores case.
				result = (string.Compare(CommandHandlerHelper.GetValueFromCommandParameter<string>(element as Mediachase.BusinessFoundation.CommandParameters, "Name", string.Empty), 
					AppRoles.AdminRole, true) != 0);
			}
		
			return result;
		}

		#endregion
	}
}
