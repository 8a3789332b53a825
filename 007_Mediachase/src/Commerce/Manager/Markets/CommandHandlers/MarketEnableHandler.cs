using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Security;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Markets.CommandHandlers
{
	public class MarketEnableHandler : ICommandEnableHandler
	{
		#region ICommandEnableHandler Members

		public bool IsEnable(object sender, object element)
		{
			// When permission checks are turned off, the command is always enabled.
			return (SecurityContext.Current.IsPermissionCheckEnable) ? PrincipalInfo.Current.IsPermitted(x => x.Markets.View) : true;
		}

		#endregion
	}
}
