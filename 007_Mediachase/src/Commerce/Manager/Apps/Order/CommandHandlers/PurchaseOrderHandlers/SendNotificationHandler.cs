/*
 * Sends an order confirmation to the customer and a notification to the store for a purchase
 * order, then reports the outcome in the manager UI. DoCommand wraps SendEmails. SendEmails checks
 * the first payment's billing e-mail and the StoreEmail app setting, then renders two templates
 * from the same data dictionary. It sends both messages through one SmtpClient and adds an order
 * note after each send. The order is saved once, after both messages have gone out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Order.CommandHandlers;
using Mediachase.Commerce.Engine.Template;
using System.Threading;
using System.Net.Mail;
using Mediachase.Commerce.Customers;


namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class SendNotificationHandler : PurchaseOrderCommandHandlerBase
	{
		private const string STORE_EMAIL = "StoreEmail";
		private const string STORE_TITLE = "StoreTitle";

		/// <summary>
		/// The command is offered for every order; problems only show up when it runs.
		/// </summary>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			return true;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();

			string txt = string.Empty;
			try
			{
				// The cast sits inside the try. An order that is not an IPurchaseOrder ends as a
				// failure message rather than an exception, just like a validation or SMTP error.
				int sent = SendEmails((IPurchaseOrder)order);
				txt = "Successfully sent " + sent.ToString() + " notifications.";
			}
			catch (System.Exception ex)
			{
				txt = "Failed to send the notification. Error: " + ex.Message;
			}
			CommandHandlerHelper.ShowStatusMessage(txt, CommandManager);
		}

		#region Notifications

		private int SendEmails(IPurchaseOrder order)
		{
			// A null order sends nothing and returns 0, which DoCommand reports as 0 notifications
			// sent.
			if (order == null)
				return 0;
			var payment = order.GetFirstForm().Payments.FirstOrDefault();
			if (payment == null)
				throw new ApplicationException("Payment was not found.");
			if (payment.BillingAddress == null)
				throw new ApplicationException("Primary billing address was not found.");
			string toEmail = payment.BillingAddress.Email;
			if (string.IsNullOrEmpty(toEmail))
				throw new ApplicationException("The billing address does not have an e-mail address set.");

			int result = 0;
			//get store's name and email
			string storeEmail = System.Configuration.ConfigurationManager.AppSettings[STORE_EMAIL];
			if (string.IsNullOrEmpty(storeEmail))
				throw new ApplicationException("A store e-mail address is not set.");
			string storeTitle = System.Configuration.ConfigurationManager.AppSettings[STORE_TITLE];

			//send e-mail to customer
			Dictionary<string, object> dct = new Dictionary<string, object>();
			dct.Add("OrderGroup", order);

			// Created without arguments, the SmtpClient takes its host and credentials from the
			// application's mail settings configuration; the store message reuses it.
			SmtpClient client = new SmtpClient();
			MailMessage message = new MailMessage();

			//from
			message.From = new MailAddress(storeEmail, storeTitle);
			//Html body - true
			message.IsBodyHtml = true;

			//generate customer name
			var contact = CustomerContext.Current.GetContactById(order.CustomerId);
			// Without a matching contact the name is empty, so the subject ends after 'for' and
			// the recipient has an empty display name.
			string customerName = contact != null ? contact.FullName : string.Empty;
			//subject
			message.Subject = string.Format("{0}: Order Confirmation for {1}", storeTitle, customerName);

			//add recipient, where mail will be sent - to customer
			message.To.Add(new MailAddress(toEmail, customerName));

			//body
			message.Body = TemplateService.Process("order-purchaseorder-confirm", Thread.CurrentThread.CurrentCulture, dct);

			//send
			client.Send(message);

			//add order note
			AddNoteToOrder(order, "OrderNote_SendNotificationPattern", new string[] { toEmail });
			++result;

			//send e-mail to store
			message = new MailMessage();

			//from
			message.From = new MailAddress(storeEmail, storeTitle);
			//Html body - true
			message.IsBodyHtml = true;

			//subject
			message.Subject = string.Format("{0}: Order Notification {1}", storeTitle, order.OrderNumber);

			//add recipient, where mail will be sent - to store
			message.To.Add(new MailAddress(storeEmail, storeTitle));

			//body
			message.Body = TemplateService.Process("order-purchaseorder-notify", Thread.CurrentThread.CurrentCulture, dct);

			//send
			client.Send(message);

			//add order note
			AddNoteToOrder(order, "OrderNote_SendNotificationPattern", new string[] { storeEmail });
			++result;

			// Reached only after both sends succeed; on success the result is 2.
			SavePurchaseOrderChanges(order);

			return result;
		}
		#endregion
	}
}
