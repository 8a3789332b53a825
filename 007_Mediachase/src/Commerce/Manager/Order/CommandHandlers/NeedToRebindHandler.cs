/*
 * Handles a command by showing any error message carried in the command parameters and then asking
 * the page to rebind its data.
 */
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class NeedToRebindHandler : CommandHandlerBase
	{
		public override bool IsEnable(object sender, object element)
		{
			return base.IsEnable(sender, element);
		}

		public override void Invoke(object Sender, object Element)
		{
			base.Invoke(Sender, Element);
			// The message is registered before the rebind is requested. When Element is not
			// CommandParameters, it is passed on as null.
			string errorMessageFromCommandParameters = CommandHandlerHelper.GetErrorMessageFromCommandParameters(Element as CommandParameters);
			if (errorMessageFromCommandParameters != null)
			{
				CHelper.RegisterErrorMessage(errorMessageFromCommandParameters);
			}
			CHelper.RequireDataBind();
		}
	}
}
