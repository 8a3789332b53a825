using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Xunit;
using static Commerce.Tests.Part007.BackOfficeSiteTests;
using static Commerce.Tests.Part007.OrderViewCommandsTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// A shipped and completed purchase order's view in xsp4: its customer and billing blocks, and a return of two of its line
    /// items made from its shipment's toolbar in the create-return dialog, dated the day it was made.
    /// </summary>
    [Collection("ServiceLocator")]
    public class OrderViewReturnTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=";

        /// <summary>
        /// The view shows the customer's e-mail and the order's billing address. The shipment's create-return command opens
        /// the dialog, whose grid's add command adds the shirt and then the cap (each a new return line of its own); a
        /// quantity above what is left to return is refused. The dialog's OK closes it into the view, which shows the return
        /// in the order's edit mode until it is saved.
        /// </summary>
        [Fact]
        public void AReturnOfTwoLineItemsIsMadeFromTheOrderView()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                string email = "ret" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
                var contact = OrderCommandTests.Contact(email);
                int orderId = repository.SaveAsPurchaseOrder(OrderCommandTests.Cart(host, (Guid)contact.PrimaryKeyId.Value)).OrderGroupId;
                var order = repository.Load<IPurchaseOrder>(orderId);
                order.GetFirstShipment().OrderShipmentStatus = OrderShipmentStatus.Shipped;
                order.OrderStatus = OrderStatus.Completed;
                repository.Save(order);
                int shipmentId = order.GetFirstShipment().ShipmentId;
                HttpContext.Current = null;
                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                Assert.Contains("<span id=\"View_Customer_lblEmailAddress\">" + email + "</span>", html);
                Assert.Contains("<span id=\"View_Billing_lblAddress\">, Oslo</span>", html);

                Assert.Contains("\\\"id\\\":\\\"CreateReturn\\\"", html);
                var open = Regex.Match(html, "\"cmdOrderCreateReturn\":\\{\"Type\":\"iFramePopupMcHandler\"[^}]*\"url\":\"([^\"]*)\"");
                Assert.True(open.Success, html);
                string dialog = "Apps/Shell/Pages/" + open.Groups[1].Value.Replace("[ClientParam:ReturnOrderFormId]", "").Replace("[ClientParam:ContainerId]", shipmentId.ToString());
                string add = "Apps/Shell/Pages/" + Regex.Match(Get(site, dialog), "\"cmdOrderReturnLineItemAdd\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value;
                // The add dialog starts on the shirt; picking the cap sets the quantity to all of the cap that is left (2).
                foreach (var (code, quantity) in new[] { ("shirt", "3"), ("shirt", "1"), ("cap", "2") })
                {
                    string line = Regex.Match(Get(site, add), "<option[^>]*value=\"(-?\\d+)\">" + code + "</option>").Groups[1].Value;
                    string saved = site.PostBackForm(add, "View$OriginalLineItems", line, "View$ReturnQuantity", quantity, "View$btnSave", "OK").Content.ReadAsStringAsync().Result;
                    Assert.Equal(quantity != "3", saved.Contains("window.parent.McCommandHandlerRefreshWindow("));
                }
                html = site.PostBackForm(dialog, "View$tbComments", "Too small", "__EVENTTARGET", "View$btnSave").Content.ReadAsStringAsync().Result;
                Assert.Contains("window.parent.McCommandHandlerRefreshWindow('{\"CommandName\":\"cmd_NeedRebind\",\"CommandArguments\":null}');window.parent.McCommandHandler_ClosePopup();", html);

                html = Get(site, view);
                Assert.Contains("Order is in edit mode", html);
                Assert.Contains("_lblStatus_0\">Awaiting stock return</span>", html);
                Assert.Contains("_lblItemsTotal_0\">$30.00</span>", html);
                Click(site, view, html, "SaveChanges");
                var returnForm = repository.Load<IPurchaseOrder>(orderId).ReturnForms.Single();
                Assert.Equal("Too small", returnForm.ReturnComment);
                Assert.Equal(new[] { "cap:2", "shirt:1" }, returnForm.GetAllReturnLineItems().Select(l => l.Code + ":" + l.ReturnQuantity.ToString("0")).OrderBy(l => l));

                // Made today: its date in the view's return details. The returns list lists a return awaiting its stock on an order
                // with another awaiting completion: once the first one's receipt is acknowledged, a second one of the other shirt.
                string today = Regex.Escape(DateTime.Now.ToString("d", System.Globalization.CultureInfo.GetCultureInfo("en-US"))) + " ";
                Assert.Matches("lblCreateDateTime_0\">" + today, Get(site, view));
                Click(site, view, Get(site, view), "CancelChanges");
                Click(site, view, Get(site, view), "AcknowledgeReceipt");
                add = "Apps/Shell/Pages/" + Regex.Match(Get(site, dialog), "\"cmdOrderReturnLineItemAdd\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value;
                string shirt = Regex.Match(Get(site, add), "<option[^>]*value=\"(-?\\d+)\">shirt</option>").Groups[1].Value;
                site.PostBackForm(add, "View$OriginalLineItems", shirt, "View$ReturnQuantity", "1", "View$btnSave", "OK");
                site.PostBackForm(dialog, "__EVENTTARGET", "View$btnSave");
                Click(site, view, Get(site, view), "SaveChanges");
                var second = repository.Load<IPurchaseOrder>(orderId).ReturnForms.Single(f => ((OrderForm)f).Status == ReturnFormStatus.AwaitingStockReturn.ToString());
                Assert.Matches(Regex.Escape(((OrderForm)second).RMANumber) + "<(?:(?!</tr>).)*>" + today, Get(site, Shell + "Return-List"));
            }
        }
    }
}
