using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers
{
	/// <summary>
	/// Summary description for OrderSchemaEnableHandler.
	/// </summary>
	public class OrderSchemaEnableHandler : CommandHandlerBase
	{
		
	}
}
