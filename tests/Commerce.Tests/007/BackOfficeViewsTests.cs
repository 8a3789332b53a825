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
    /// The views that the order code names and the Order app now defines, opened in xsp4: the shipments being packed
    /// (Shipment-List-Packing), the pick lists (PickList-List), the dialog that completes packed shipments
    /// (ShipmentCompleteAny), the shopping cart view (ShoppingCart-ObjectView) and a contact's related addresses.
    /// </summary>
    [Collection("ServiceLocator")]
    public class BackOfficeViewsTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=";

        /// <summary>
        /// A released shipment packed onto a new pick list is listed by the packing list (of its pick list) with the
        /// toolbar's complete button, which opens the complete dialog for the checked shipment; its pick list is listed by the
        /// pick list view.
        /// </summary>
        [Fact]
        public void ThePackingListThePickListsAndTheCompleteDialogOpen()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                string warehouse = "P" + Guid.NewGuid().ToString("N").Substring(0, 9);
                var order = PickListHandlerTests.ReleasedOrder(host, warehouse);
                var shipment = order.GetFirstShipment();
                HttpContext.Current = null;
                _ = WithApplicationConfiguration(() => Mediachase.Commerce.Security.SecurityContext.Current.SecurityManagerInstance);
                string name = "Pick" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Request("");
                string key = CalretecListView.MakePrimaryKeyIdString(order.OrderLink.OrderGroupId.ToString(), shipment.ShipmentId.ToString(),
                    order.CustomerId.ToString());
                Assert.True(Run("Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.ShipmentPickPackHandler", "WarehouseCode", warehouse,
                    "NewPickListName", name, "Items", key), Messages());
                var packed = repository.Load<IPurchaseOrder>(order.OrderLink.OrderGroupId).GetFirstShipment();
                Assert.Equal(OrderShipmentStatus.Packing, packed.OrderShipmentStatus);

                string packing = Shell + "Shipment-List-Packing&status=Packing&PickListId=" + ((Shipment)packed).PickListId;
                site.LogInAsAdministrator(packing);
                // The pick lists of every warehouse ("[ Any ]"), as the warehouse drop-down posts it; the choice, kept in the
                // user's profile, is the packing list's warehouse too.
                var lists = site.PostBackForm(Shell + "PickList-List", "__EVENTTARGET", "View$Warehouse", "View$Warehouse", "*");
                string html = lists.Content.ReadAsStringAsync().Result;
                Assert.True(lists.IsSuccessStatusCode, html);
                Assert.Contains(name, html);
                Assert.Contains("Shipments being packed", html);

                html = Get(site, packing);
                Assert.Contains(order.OrderNumber, html);
                Assert.Contains("Complete shipments", html);
                Assert.Contains("Pick list", html);

                // The toolbar's complete command, with the shipment's row checked, opens the complete dialog for it.
                string tag = Regex.Match(html, "<[^>]*\\bid=\"(?:[^\"]*_)?CompleteShipments\"[^>]*>").Value;
                var call = Regex.Match(WebUtility.HtmlDecode(tag), @"raiseScriptCommandHandler\('[^']*', '(.*)'\)");
                Assert.True(call.Success, tag);
                string checkedItems = Regex.Match(html, "name=\"([^\"]*_checkedItems)\"").Groups[1].Value;
                var complete = site.PostBackForm(packing, "__EVENTTARGET", "CM", "__EVENTARGUMENT", call.Groups[1].Value, checkedItems, key);
                string opened = complete.Content.ReadAsStringAsync().Result;
                Assert.True(complete.IsSuccessStatusCode, opened);
                Assert.Contains("_v=ShipmentCompleteAny&OrderGroupId=[ClientParam:OrderGroupId]", opened);
                Assert.Contains("'cmdCompleteAny', '{\"CommandName\":\"cmdCompleteAny\",\"CommandArguments\":{\"OrderGroupId\":\"" +
                    order.OrderLink.OrderGroupId + "\",\"ShipmentId\":\"" + shipment.ShipmentId + "\"", opened);

                html = Get(site, Shell + "ShipmentCompleteAny&OrderGroupId=" + order.OrderLink.OrderGroupId + "&ShipmentId=" +
                    shipment.ShipmentId + "&CustomerId=" + order.CustomerId);
                Assert.Contains("btnSave", html);

                // The shopping cart view that the cart code names opens (its labels are filled from the edited cart).
                Assert.Contains("lblCustomer", Get(site, Shell + "ShoppingCart-ObjectView"));

                // A contact opens in its edit view with its address (the contact's related address list, EntityView.Contact).
                var contact = Mediachase.Commerce.Customers.CustomerContact.CreateInstance();
                contact.LastName = name;
                var address = Mediachase.Commerce.Customers.CustomerAddress.CreateInstance();
                address.Name = "Home";
                address.Line1 = "12 " + name + " Street";
                address.City = "Bergen";
                contact.AddContactAddress(address);
                contact = contact.SaveChanges();
                html = Get(site, "Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=Contact-Edit&ObjectId=" + contact.PrimaryKeyId);
                Assert.Contains("12 " + name + " Street", html);
            }
        }

        /// <summary>
        /// The lists that show an order's amounts outside the order views' grids give them two places, as those grids do (not
        /// the stored nine): a shipment's details, a return's lines in the return dialog, a payment plan's purchase orders, a
        /// contact's orders and the shipping methods.
        /// </summary>
        [Fact]
        public void TheShipmentReturnPlanContactAndShippingMethodListsShowTwoPlaces()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var contact = Mediachase.Commerce.Customers.CustomerContact.CreateInstance();
                contact.LastName = "Lund";
                var contactId = (Guid)contact.SaveChanges().PrimaryKeyId.Value;
                int orderId = repository.SaveAsPurchaseOrder(Cart(host, contactId)).OrderGroupId;
                int planId = repository.SaveAsPaymentPlan(Cart(host, Guid.NewGuid())).OrderGroupId;
                int planOrderId = repository.SaveAsPurchaseOrder(repository.Load<IPaymentPlan>(planId)).OrderGroupId;
                foreach (var (id, total) in new[] { (orderId, 37.5m), (planOrderId, 47.5m) })
                {
                    var legacy = OrderContext.Current.Get<PurchaseOrder>(id);
                    legacy.Total = total;
                    if (id == orderId)
                        Mediachase.Commerce.Orders.Managers.ReturnExchangeManager.AddNewReturnLineItemToReturnForm(Mediachase.Commerce.Orders.Managers.ReturnExchangeManager
                            .AddNewReturnFormToPurchaseOrder(legacy), legacy.OrderForms[0].LineItems.First(l => l.Code == "shirt"), 1, "Too small");
                    legacy.AcceptChanges();
                }
                var order = repository.Load<IPurchaseOrder>(orderId);
                var methods = new Mediachase.Commerce.Orders.Dto.ShippingMethodDto();
                Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
                methods.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
                methods.ShippingMethod.Rows.Add(methodId, optionId, "en", "Post" + methodId.ToString("N"), "Post", 7.25m, "USD", true, false, 0);
                Mediachase.Commerce.Orders.Managers.ShippingManager.SaveShipping(methods);
                HttpContext.Current = null;

                string details = Shell + "ShipmentDetails&OrderGroupId=" + orderId + "&ShipmentId=" + order.GetFirstShipment().ShipmentId;
                site.LogInAsAdministrator(details);
                Assert.Matches("<td>cap</td><td>[^<]*</td><td>2\\.00</td><td>10\\.00</td>", Get(site, details));
                Assert.Matches("<td>shirt</td><td>[^<]*</td><td>1\\.00</td><td>Too small</td><td>10\\.00</td>", Get(site, Shell + "OrderCreateReturnForm&id=" + orderId +
                    "&ReturnOrderFormId=" + order.ReturnForms.Single().OrderFormId + "&GridViewId=ReturnLineItem-List&ReturnCommand=cmd_NeedRebind"));
                Assert.Matches("(?s)>" + planOrderId + "</td>.*?>47\\.50</td>", Get(site, Shell + "PaymentPlan-ObjectView&id=" + planId));
                Assert.Matches("(?s)>" + orderId + "</a></td>.*?<td>37\\.50</td>", Get(site, "Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=Contact-Edit&ObjectId=" + contactId));
                Assert.Matches(">Post" + methodId.ToString("N") + "</a></td><td>Post</td><td>en</td><td>7\\.25</td>", Get(site, Shell + "ShippingMethods-List&lang=en"));
            }
        }
    }
}
