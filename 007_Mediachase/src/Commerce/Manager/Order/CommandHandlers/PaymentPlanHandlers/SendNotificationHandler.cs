/*
 * Emails an order confirmation to the customer's billing address and a notification to the store,
 * then records each send as an order note and saves the plan. The command is always enabled and
 * takes no edit lock. DoCommand turns any exception from ProcessNotificationCommand or SendEmails
 * into a failure status message; otherwise it reports the count returned.
 */
using System;
using System.Net.Mail;
using Mediachase.BusinessFoundation;
using EPiServer.Commerce.Order;
using EPiServer.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Engine.Template;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public class SendNotificationHandler : PaymentPlanCommandHandlerBase
    {
        #region CommandHandler
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            return true;
        }
        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            int sendedMessages = 0;

            Mediachase.Commerce.Orders.PaymentPlan po = (Mediachase.Commerce.Orders.PaymentPlan)order;
            string message = string.Empty;
            try
            {
                // The count is 2 when both mails were sent, since ProcessNotificationCommand
                // returns a fixed value after SendEmails completes.
                sendedMessages = ProcessNotificationCommand(po);
                message = "Successfully sent " + sendedMessages.ToString() + " notifications.";
            }
            catch(Exception e)
            {
                // Failures anywhere in the chain, from an unmatched billing address to an SMTP
                // error, end here and are shown with the exception text.
                message = "Failed to send notification. Error: " + e.Message;
            }

            CommandHandlerHelper.ShowStatusMessage(message, this.CommandManager);
        }
        #endregion

        #region Private Methods
        private int ProcessNotificationCommand(Mediachase.Commerce.Orders.PaymentPlan paymentPlan)
        {
            if (paymentPlan != null)
            {
                // get "To" address, which is email of primary Billing address
                OrderAddress billingAddress = null;
                foreach (OrderAddress address in paymentPlan.OrderAddresses)
                {
                    // The billing address is the order address whose Name matches the first form's
                    // BillingAddressId, ignoring case, and the first match wins.
                    if (address.Name.Equals(paymentPlan.OrderForms[0].BillingAddressId,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        billingAddress = address;
                        break;
                    }
                }

                if (billingAddress == null)
                {
                    throw new ApplicationException("Primary billing address was not found.");
                }

                // send email message to (a) Billing address and (b) Sales rep
                SendEmails(paymentPlan, billingAddress.Email);
                return 2; // 2 messages were sent
            }

            return 0;
        }

        private void SendEmails(Mediachase.Commerce.Orders.PaymentPlan paymentPlan, string email)
        {
            // The store's address and title, from the appSettings the purchase-order notification reads.
            string from = System.Configuration.ConfigurationManager.AppSettings["StoreEmail"];
            string fromName = System.Configuration.ConfigurationManager.AppSettings["StoreTitle"] ?? String.Empty;
           
            System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
            parameters.Add("OrderGroup", paymentPlan);
            
            // The parameterless SmtpClient takes its host and credentials from the application's
            // mail settings configuration.
            SmtpClient smtp = new SmtpClient();
            // send to Billing address

            MailMessage message = new MailMessage();
            // If StoreEmail is absent, from is null, and the MailAddress constructor rejects it
            // with an exception that DoCommand reports.
            message.From = new MailAddress(from, fromName);
            message.IsBodyHtml = true;
            
            message.Subject = fromName + ": Order Confirmation for " + paymentPlan.CustomerName;
            message.To.Add(new MailAddress(email, paymentPlan.CustomerName));
            // Both templates receive the same parameters, with the plan under the OrderGroup key,
            // and both render in the current thread culture.
            message.Body = TemplateService.Process("order-purchaseorder-confirm", System.Threading.Thread.CurrentThread.CurrentCulture, parameters);
            smtp.Send(message);

            // The note is added only after the send returns, so a failed mail leaves no note.
            OrderGroupCommandHandlerBase.AddNoteToOrder(paymentPlan, "OrderNote_SendNotificationPattern", email);

            // send to Sales Rep
            message = new MailMessage();
            message.From = new MailAddress(from, fromName);
            message.IsBodyHtml = true;
            message.Subject = String.Format("{0}: Order Notification {1}", fromName, paymentPlan.OrderGroupId);
            // The store notification goes to the store's own address.
            message.To.Add(new MailAddress(from, fromName));
            message.Body = TemplateService.Process("order-purchaseorder-notify", System.Threading.Thread.CurrentThread.CurrentCulture, parameters);
            smtp.Send(message);

            OrderGroupCommandHandlerBase.AddNoteToOrder(paymentPlan, "OrderNote_SendNotificationPattern", from);
            // Saving last persists both notes. If the second send throws, the first note stays
            // unsaved in memory.
            SavePaymentPlanChanges(paymentPlan);
        }
        #endregion
    }
}
