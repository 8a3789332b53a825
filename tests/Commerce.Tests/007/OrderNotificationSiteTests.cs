using System;
using System.Linq;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// The order views' send-notification command, run in xsp4 as its toolbar button posts it: the mails, written from the
    /// back office's templates (Apps/Order/Templates) by the template provider of its web.config, reach the SMTP server it
    /// names (a local one, netDumbster, on a free port of the test's own, which the site's copy of web.config names).
    /// </summary>
    [Collection("ServiceLocator")]
    public class OrderNotificationSiteTests
    {
        private const string Views = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=";

        /// <summary>
        /// A purchase order of two line items mails its confirmation to the billing address and its notification to the store,
        /// each with the order's number, lines and totals (quantities and amounts with two places), and notes both; a payment
        /// plan does the same under its id. An order whose billing address has no e-mail address is refused with the
        /// handler's message and mails nothing.
        /// </summary>
        [Fact]
        public void OrderAndPaymentPlanNotificationsAreMailedWithTheirNumberAndLines()
        {
            using (var server = netDumbster.smtp.SimpleSmtpServer.Start())
            using (var site = new BackOfficeSiteTests(config => config.Replace("port=\"2525\"", "port=\"" + server.Configuration.Port + "\"")))
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var customerId = (Guid)Contact("ann@example.com").PrimaryKeyId.Value;
                int orderId = repository.SaveAsPurchaseOrder(Cart(host, customerId)).OrderGroupId;
                string number = repository.Load<IPurchaseOrder>(orderId).OrderNumber;
                // The order's totals, as the checkout leaves them.
                var order = (Mediachase.Commerce.Orders.PurchaseOrder)repository.Load<IPurchaseOrder>(orderId);
                order.SubTotal = 40m;
                order.ShippingTotal = 5m;
                order.Total = 45m;
                repository.Save(order);
                int planId = repository.SaveAsPaymentPlan(Cart(host, customerId)).OrderGroupId;
                var unmailed = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, customerId)).OrderGroupId);
                unmailed.GetFirstForm().Payments.Single().BillingAddress.Email = null;
                repository.Save(unmailed);
                HttpContext.Current = null;

                string view = Views + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                Assert.Contains("Successfully sent 2 notifications.", site.RunToolbarCommand(view, BackOfficeSiteTests.Get(site, view), "SendNotification"));
                var confirmation = server.ReceivedEmail.Single(m => m.ToAddresses[0].Address == "ann@example.com");
                var notification = server.ReceivedEmail.Single(m => m.ToAddresses[0].Address == "store@example.com");
                Assert.Equal("store@example.com", confirmation.FromAddress.Address);
                Assert.Equal("Store: Order Confirmation for Ann Buyer", confirmation.Headers["Subject"]);
                Assert.Equal("Store: Order Notification " + number, notification.Headers["Subject"]);
                foreach (var mail in new[] { confirmation, notification })
                {
                    string body = mail.MessageParts.Single().BodyData;
                    Assert.Contains("order " + number, body, StringComparison.OrdinalIgnoreCase);
                    Assert.Contains("<td>shirt </td><td>2.00</td><td>10.00</td>", body);
                    Assert.Contains("<td>cap </td><td>2.00</td><td>10.00</td>", body);
                    Assert.Contains("Subtotal: 40.00, shipping: 5.00, tax: 0.00, total: 45.00 USD", body);
                }
                Assert.Equal(new[] { "Send notification: ann@example.com", "Send notification: store@example.com" },
                    repository.Load<IPurchaseOrder>(orderId).Notes.Select(n => n.Detail).OrderBy(d => d));
                server.ClearReceivedEmail();

                view = Views + "PaymentPlan-ObjectView&id=" + planId;
                Assert.Contains("Successfully sent 2 notifications.", site.RunToolbarCommand(view, BackOfficeSiteTests.Get(site, view), "SendNotification"));
                Assert.Equal(new[] { "ann@example.com", "store@example.com" }, server.ReceivedEmail.Select(m => m.ToAddresses[0].Address).OrderBy(a => a));
                Assert.All(server.ReceivedEmail, m => Assert.Contains("<td>cap </td>", m.MessageParts.Single().BodyData));
                Assert.Contains("Order " + planId + " from", server.ReceivedEmail.Single(m => m.ToAddresses[0].Address == "store@example.com").MessageParts.Single().BodyData);
                Assert.Contains(repository.Load<IPaymentPlan>(planId).Notes, n => n.Detail == "Send notification: store@example.com");
                server.ClearReceivedEmail();

                view = Views + "PurchaseOrder-ObjectView&id=" + unmailed.OrderLink.OrderGroupId;
                Assert.Contains("Failed to send the notification. Error: The billing address does not have an e-mail address set.",
                    site.RunToolbarCommand(view, BackOfficeSiteTests.Get(site, view), "SendNotification"));
                Assert.Empty(server.ReceivedEmail);
                Assert.Empty(repository.Load<IPurchaseOrder>(unmailed.OrderLink.OrderGroupId).Notes);
            }
        }
    }
}
