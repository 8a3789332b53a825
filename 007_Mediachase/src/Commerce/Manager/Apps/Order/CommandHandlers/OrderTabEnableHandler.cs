using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Storage;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers
{
	/// <summary>
	/// Summary description for OrderTabEnableHandler.
	/// </summary>
	public class OrderTabEnableHandler : CommandHandlerBase
	{
		
	}
}
