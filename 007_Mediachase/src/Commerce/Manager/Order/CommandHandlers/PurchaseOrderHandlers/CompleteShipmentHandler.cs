using System;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using IOrderGroup = EPiServer.Commerce.Order.IOrderGroup;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to complete the fulfillment operation on the specified shipment.
	/// </summary>
	public class CompleteShipmentHandler : TransactionCommandHandler
	{
		/// <summary>
		/// Determines whether shipment command is enabled.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enabled; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			bool result = base.IsCommandEnable(order,cp);

			// When permission checks are on, the permission result is combined with the lock-check
			// result, so a command the edit lock had blocked stays disabled.
			if (SecurityContext.Current.IsPermissionCheckEnable)
			{
				result = result && PrincipalInfo.Current.IsAnyPermitted(x => new[] { x.Order.ShipmentComplete });
			}

			if (result)
			{
                IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
				IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);
				
				// With no shipment in the parameters the permission or lock result stands.
				if(shipment != null)
				{
                    result = purchaseOrder.CanCompleteShipment(shipment);
				}
			}

			return result;
		}

		/// <summary>
		/// Does the command.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();

            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;

			IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);

			if (shipment == null)
			{
				return;
			}

			string trackingNumber = CommandHandlerHelper.GetValueFromCommandParameter<string>(cp, TrackingNumberParameterKey, null);
			// A missing tracking number keeps the existing one; an empty string overwrites it.
			if (trackingNumber != null)
			{
				shipment.ShipmentTrackingNumber = trackingNumber;
			}

			try
			{
                // Any failure in completing, noting or saving is shown as a status message,
                // preferring the inner exception's text, and is not rethrown.
                ShipmentProcessor.CompleteShipment(purchaseOrder, shipment);

                Apps.Order.CommandHandlers.OrderGroupHandlers.OrderGroupCommandHandlerBase.AddNoteToOrder(purchaseOrder, "OrderNote_ChangeShipmentStatusPattern", shipment.ShipmentId.ToString(), shipment.OrderShipmentStatus.ToString());
				SavePurchaseOrderChanges(purchaseOrder);
			}
			catch (Exception ex)
			{
				CommandHandlerHelper.ShowStatusMessage((ex.InnerException == null) ? ex.Message : ex.InnerException.Message, CommandManager);
			}

			// Runs on both success and failure, so the next read reloads the stored order.
			OrderHelper.RemoveOrderGroupFromContext(order.OrderLink.OrderGroupId);
		}

		/// <summary>
		/// The key used to specify tracking number parameter.
		/// </summary>
		public const string TrackingNumberParameterKey = "TrackingNumber";
	}
}
