/*
 * Picks which return form of a purchase order a command acts on, then hands the enable check and
 * the execution to subclass hooks. IsCommandEnable and DoCommand both find the form through
 * GetReturnForm, so a form that cannot be found disables the command and makes DoCommand do
 * nothing.
 */
#region

using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;
using System.Linq;

#endregion

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers
{
    /// <summary>
    /// Base class for all Return form related command handlers.
    /// </summary>
    public abstract class ReturnFormCommandHandlerBase : PurchaseOrderCommandHandlerBase
    {
        /// <summary>
        /// Query-string key that GetReturnForm reads first to find the return form id.
        /// </summary>
        public const string ReturnOrderFormIdParameterKey = "ReturnOrderFormId";

        protected static Injected<IReturnOrderService> ReturnOrderService;

        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            var returnForm = GetReturnForm((IPurchaseOrder)order, cp);

            // A purchase order with no matching return form reports the command as disabled
            // instead of calling the subclass.
            return returnForm == null ? false : IsReturnCommandEnable(returnForm as OrderForm, cp);
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            var returnForm = GetReturnForm((IPurchaseOrder)order, cp);

            if (returnForm != null)
            {
                DoReturnCommand(returnForm as OrderForm, cp);
            }
        }

        protected abstract bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp);

        protected abstract void DoReturnCommand(OrderForm returnForm, CommandParameters cp);

        /// <summary>
        /// The id comes from the query string, or from the container id in the command parameters
        /// when the query string gives zero.
        /// </summary>
        protected virtual IOrderForm GetReturnForm(IPurchaseOrder purchaseOrder, CommandParameters cp)
        {
            IOrderForm returnForm = null;
            var returnFormId = ManagementHelper.GetIntFromQueryString(ReturnOrderFormIdParameterKey);
            
            if (returnFormId == 0)
            {
                // try to get from cp
                returnFormId = CommandHandlerHelper.GetValueFromCommandParameter(cp, ContainerIdParameterKey, 0);

            }

            if (returnFormId != 0)
            {
                // An id that matches no return form gives null, with no fallback.
                returnForm = purchaseOrder.ReturnForms.FirstOrDefault(x => x.OrderFormId == returnFormId);
            }
            else
            {
                // With no id, the return form with the lowest id is used, so forms with ids 5 and
                // 3 give form 3.
                returnForm = purchaseOrder.ReturnForms.OrderBy(x => x.OrderFormId).FirstOrDefault();
            }

            return returnForm;
        }
    }
}
