/*
 * Turns a payment plan into a purchase order. The plan id comes from the "id" query string. The
 * result is reported to the user as a status message through the command manager.
 */
using System;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
    public class PaymentPlanCreatePurchaseOrderHandler : CommandHandlerBase
    {
        public override bool IsEnable(object sender, object element)
        {
            return base.IsEnable(sender, element);
        }

        public override void Invoke(object sender, object element)
        {
            base.Invoke(sender, element);

            // This success text is shown unless an exception is thrown.
            var message = "Successfully created purchase order";
            try
            {
                var guid = ManagementHelper.GetGuidFromQueryString("customerid");
                var id = ManagementHelper.GetIntFromQueryString("id");
                ProcessCreateCommand(id, guid);
            }
            catch (Exception ex)
            {
                // Any exception from reading the query string or converting the plan becomes this
                // message, so nothing propagates to the page.
                message = string.Format("Failed to create Purchase Order. Error: {0}", ex.Message);
            }

            CommandHandlerHelper.ShowStatusMessage(message, sender as CommandManager);
        }

        private void ProcessCreateCommand(int id, Guid customer)
        {
            // If no plan with this id exists, nothing is created and the success message is still
            // shown.
            var plan = OrderContext.Current.Get<PaymentPlan>(id);
            if (plan != null)
            {
                plan.SaveAsPurchaseOrder();
            }
        }
    }
}
