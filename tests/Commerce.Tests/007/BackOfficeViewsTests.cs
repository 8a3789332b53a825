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
    }
}
