using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Core;
using System;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Customers;
using Mediachase.Ibn.Web.UI;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy
{
	/// <summary>
	/// Provides a base class used by command handlers
	/// that updates return shipment or exchange shipment.
	/// </summary>
	public abstract class EditableCommandHandler : ReturnFormCommandHandlerBase
	{
		/// <summary>
		/// Determines whether the given return order command
		/// is enabled.
		/// </summary>
		/// <param name="returnForm">The return form.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enabled; otherwise false.</returns>
		protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
		{
            // The command stays enabled when nobody holds the edit lock on the parent purchase
            // order, or when the current contact holds it.
            bool result = true;
            Guid curContactId = PrincipalInfo.CurrentPrincipal.GetContactId();
			Guid? editingContactId;
            if (OrderHelper.IsPurchaseOrderInEditMode(returnForm.Parent.OrderGroupId, out editingContactId))
            {
                if (editingContactId != curContactId)
                {
                    result = false;
                }
            }

			return result;
		}

		/// <summary>
		/// Takes the edit lock on the parent purchase order for the current contact; a null return
		/// form leaves the lock unchanged.
		/// </summary>
		protected override void DoReturnCommand(OrderForm returnForm, CommandParameters cp)
		{
			if(returnForm != null)
			{
				OrderHelper.SwitchPurchaseOrderToEditMode((PurchaseOrder)returnForm.Parent, PrincipalInfo.CurrentPrincipal.GetContactId());
			}
		}
	}
}
