using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Controls;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// The commands that the Order app's lists now place, run from their toolbars in xsp4.
    /// </summary>
    [Collection("ServiceLocator")]
    public class BackOfficeCommandsTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=";

        /// <summary>
        /// The released shipments' pick-and-pack command opens the pick list dialog for the checked shipment, whose OK packs
        /// it onto a new pick list of the name given; the packing list's back-to-released command takes it off again.
        /// </summary>
        [Fact]
        public void AReleasedShipmentIsPackedInThePickListDialogAndTakenBackToReleased()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                string warehouse = "P" + Guid.NewGuid().ToString("N").Substring(0, 9);
                var order = PickListHandlerTests.ReleasedOrder(host, warehouse);
                var shipment = order.GetFirstShipment();
                HttpContext.Current = null;
                string key = CalretecListView.MakePrimaryKeyIdString(order.OrderLink.OrderGroupId.ToString(), shipment.ShipmentId.ToString(),
                    order.CustomerId.ToString());
                string name = "Pick" + Guid.NewGuid().ToString("N").Substring(0, 8);

                string released = Shell + "Shipment-List-Released";
                site.LogInAsAdministrator(released);
                string html = Get(site, released);
                Assert.Matches("\\bid=\"(?:[^\"]*_)?PickPack\"", html);
                // The dialog's address, as the browser fills it with the checked keys and the warehouse.
                var open = Regex.Match(html, "\"cmdPickPack\":\\{[^}]*\"url\":\"([^\"]*)\"");
                Assert.True(open.Success, html);
                string dialog = "Apps/Shell/Pages/" + open.Groups[1].Value.Replace("[ClientParam:Items]", Uri.EscapeDataString(key + ";"))
                    .Replace("[ClientParam:WarehouseCode]", warehouse);
                html = Get(site, dialog);
                string listName = Regex.Match(html, "name=\"([^\"]*listName)\"").Groups[1].Value;
                var option = Regex.Match(html, "name=\"([^\"]*PickListOption)\" value=\"createNewOption\"");
                string save = Regex.Match(WebUtility.HtmlDecode(html), @"__doPostBack\('([^']*btnSave)'").Groups[1].Value;
                Assert.True(save.Length > 0 && listName.Length > 0 && option.Success, html);
                var saved = site.PostBackForm(dialog, "__EVENTTARGET", save, option.Groups[1].Value, "createNewOption", listName, name);
                Assert.True(saved.IsSuccessStatusCode, saved.Content.ReadAsStringAsync().Result);
                var packed = repository.Load<IPurchaseOrder>(order.OrderLink.OrderGroupId).GetFirstShipment();
                Assert.Equal(OrderShipmentStatus.Packing, packed.OrderShipmentStatus);

                string packing = Shell + "Shipment-List-Packing&status=Packing&PickListId=" + ((Shipment)packed).PickListId;
                // The shipments of every warehouse ("[ Any ]"), as the warehouse drop-down posts it (the choice is kept in the
                // user's profile).
                var any = site.PostBackForm(packing, "__EVENTTARGET", "View$Warehouse", "View$Warehouse", "*");
                html = any.Content.ReadAsStringAsync().Result;
                Assert.Contains(name, html);
                RunChecked(site, packing, html, "BackToRelease", key);
                var unpacked = repository.Load<IPurchaseOrder>(order.OrderLink.OrderGroupId).GetFirstShipment();
                Assert.Equal(OrderShipmentStatus.Released, unpacked.OrderShipmentStatus);
                Assert.Null(((Shipment)unpacked).PickListId);
            }
        }

        /// <summary>
        /// The pickups' picked-up command opens the dialog for the checked shipment picked up in store, whose OK completes it.
        /// </summary>
        [Fact]
        public void AShipmentPickedUpInStoreIsCompletedInItsDialog()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId);
                var shipment = order.GetFirstShipment();
                ((Shipment)shipment).ShippingMethodName = "In Store Pickup";
                shipment.OrderShipmentStatus = OrderShipmentStatus.InventoryAssigned;
                order.GetFirstForm().Payments.Single().Status = PaymentStatus.Processed.ToString();
                repository.Save(order);
                HttpContext.Current = null;

                string pickups = Shell + "Pickup-List";
                site.LogInAsAdministrator(pickups);
                string html = Get(site, pickups);
                Assert.Contains(order.OrderNumber, html);
                Assert.Matches("\\bid=\"(?:[^\"]*_)?CompletePickup\"", html);
                var open = Regex.Match(html, "\"cmdPickup\":\\{[^}]*\"url\":\"([^\"]*)\"");
                Assert.True(open.Success, html);
                string dialog = "Apps/Shell/Pages/" + open.Groups[1].Value.Replace("[ClientParam:OrderGroupId]", order.OrderLink.OrderGroupId.ToString())
                    .Replace("[ClientParam:ShipmentId]", shipment.ShipmentId.ToString());
                html = Get(site, dialog);
                string tracking = Regex.Match(html, "name=\"([^\"]*TrackingNumber)\"").Groups[1].Value;
                string save = Regex.Match(WebUtility.HtmlDecode(html), @"__doPostBack\('([^']*btnSave)'").Groups[1].Value;
                Assert.True(save.Length > 0 && tracking.Length > 0, html);
                var saved = site.PostBackForm(dialog, "__EVENTTARGET", save, tracking, "T-1");
                Assert.True(saved.IsSuccessStatusCode, saved.Content.ReadAsStringAsync().Result);
                Assert.Equal(OrderShipmentStatus.Shipped, repository.Load<IPurchaseOrder>(order.OrderLink.OrderGroupId).GetFirstShipment().OrderShipmentStatus);
            }
        }

        /// <summary>
        /// A line item added to a new return in the create-return dialog is deleted by its grid's delete command; the order
        /// search finds a customer's purchase order, cart and payment plan, each in the list of its type linking its own view
        /// (a customer matching nothing gives none), and the purchase order checked in the list is deleted by the list's delete command.
        /// </summary>
        [Fact]
        public void AReturnLineItemAndAnOrderAreDeletedFromTheirLists()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                string customer = "Searched " + Guid.NewGuid().ToString("N");
                Func<ICart> named = () => { var cart = Cart(host, Guid.NewGuid()); ((OrderGroup)cart).CustomerName = customer; return cart; };
                var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(named()).OrderGroupId);
                int orderId = order.OrderLink.OrderGroupId;
                var found = new[] { ("PurchaseOrder", orderId), ("ShoppingCart", repository.Save(named()).OrderGroupId),
                    ("PaymentPlan", repository.SaveAsPaymentPlan(named()).OrderGroupId) };
                HttpContext.Current = null;
                string createReturn = Shell + "OrderCreateReturnForm&id=" + orderId + "&ReturnOrderFormId=&ShipmentId=" +
                    order.GetFirstShipment().ShipmentId + "&GridViewId=ReturnLineItem-List&ReturnCommand=cmd_NeedRebind";
                site.LogInAsAdministrator(createReturn);
                string html = Get(site, createReturn);
                string addItem = "Apps/Shell/Pages/" + Regex.Match(html, "\"cmdOrderReturnLineItemAdd\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value;
                var shirt = Regex.Match(Get(site, addItem), "<option[^>]*value=\"(\\d+)\">shirt</option>");
                Assert.True(site.PostBackForm(addItem, "View$OriginalLineItems", shirt.Groups[1].Value, "View$ReturnQuantity", "1", "View$btnSave", "OK").IsSuccessStatusCode);
                html = Get(site, createReturn);
                Assert.Contains("<td>shirt</td>", html);
                string line = Regex.Match(html, "<input type=\"checkbox\" value=\"([^\"]+)\"").Groups[1].Value;
                html = RunChecked(site, createReturn, html, "DeleteReturnLineItem", line);
                Assert.DoesNotContain("<td>shirt</td>", html);

                string search = Shell + "OrderSearchList";
                foreach (var (type, id) in found)
                {
                    string list = search + "&class=" + type;
                    foreach (string keyword in new[] { customer + "x", customer })
                    {
                        var response = site.PostForm(list, Get(site, list), "View$CustomerKeyword", keyword, "View$btnSearch", "Search");
                        html = response.Content.ReadAsStringAsync().Result;
                        Assert.True(response.IsSuccessStatusCode, html);
                        Assert.Equal(keyword == customer ? 1 : 0, Regex.Matches(html, "<td>" + customer + "</td>").Count);
                    }
                    Assert.Contains("_v=" + type + "-ObjectView&amp;id=" + id + "\"", html);
                }
                html = Get(site, search);
                Assert.Contains("PurchaseOrder-ObjectView&amp;id=" + orderId + "\"", html);
                RunChecked(site, search, html, "DeleteOrders", CalretecListView.MakePrimaryKeyIdString(orderId.ToString(), order.CustomerId.ToString()));
                Assert.Null(repository.Load<IPurchaseOrder>(orderId));
            }
        }

        /// <summary>Runs the toolbar button's command as its click posts it, with the list's row of the key checked.</summary>
        private static string RunChecked(BackOfficeSiteTests site, string url, string html, string button, string key)
        {
            string tag = Regex.Match(html, "<[^>]*\\bid=\"(?:[^\"]*_)?" + button + "\"[^>]*>").Value;
            var call = Regex.Match(WebUtility.HtmlDecode(tag), @"raiseScriptCommandHandler\('[^']*', '(.*)'\)");
            // A list's own toolbar (JsToolbar) gives its buttons' handlers in its script.
            if (!call.Success)
                call = Regex.Match(html, @"\\""id\\"":\\""" + button + @"\\"".*?raiseScriptCommandHandler\(\\\\u0027[^\\]*\\\\u0027, \\\\u0027(.*?)\\\\u0027\)");
            Assert.True(call.Success, tag);
            string checkedItems = Regex.Match(html, "name=\"([^\"]*_checkedItems)\"").Groups[1].Value;
            var response = site.PostBackForm(url, "__EVENTTARGET", "CM", "__EVENTARGUMENT", call.Groups[1].Value.Replace("\\\\\\\"", "\""), checkedItems, key);
            string result = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, result);
            return result;
        }
    }
}
