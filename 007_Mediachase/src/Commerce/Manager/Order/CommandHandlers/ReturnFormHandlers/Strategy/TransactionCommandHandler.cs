using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using System;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy
{
    /// <summary>
    /// Provides a base class used by command handlers
    /// that create return shipment or exchange shipment.
    /// </summary>
    public abstract class TransactionCommandHandler : ReturnFormCommandHandlerBase
    {
        /// <summary>
        /// Determines whether the return shipment command is enabled.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <param name="cp">The command parameters.</param>
        /// <returns>true if the command is enabled; otherwise false.</returns>
        protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
        {
						Guid? editingContactId;
            // Enabled only while no one, including the current contact, holds the edit lock on the
            // parent purchase order.
            return !OrderHelper.IsPurchaseOrderInEditMode(returnForm.Parent.OrderGroupId, out editingContactId);
        }
    }
}
