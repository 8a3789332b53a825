using System.Diagnostics.CodeAnalysis;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Orders.Managers;
using EPiServer.Commerce.Catalog.ContentTypes;
using Mediachase.Data.Provider;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Core;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using EPiServer;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Customers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides ability to proceed operation "Add Note" on the order.
	/// </summary>
	public class AddNoteHandler : EditableCommandHandler
	{
		/// <summary>
		/// Determines whether the specificated order group is allowed to modify.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="commandParameters">Command parameters.</param>
		/// <returns>true if the current user can proceed with update order operation or add note operation otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters commandParameters)
		{
			// Notes are refused for orders on hold or awaiting exchange, even when the current
			// user holds the edit lock.
			bool result = base.IsCommandEnable(order, commandParameters);

			if (result)
			{
                OrderStatus status = OrderStatusManager.GetPurchaseOrderStatus((PurchaseOrder)order);
				result = (status != OrderStatus.OnHold && status != OrderStatus.AwaitingExchange);
			}

			return result;
		}

		/// <summary>
		/// Adds a new note if a Note has been populated.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="commandParameters">The command parameters.</param>
		protected override void DoCommand(IOrderGroup order, CommandParameters commandParameters)
		{
			CHelper.RequireDataBind();

			// The base call takes the edit lock for the current contact before the note is added.
			base.DoCommand(order, commandParameters);

            this.AddNoteToOrder(order, commandParameters);
		}
	}
}
