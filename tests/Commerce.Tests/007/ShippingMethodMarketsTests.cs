using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Catalog.ImportExport;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Orders;
using Xunit;
using static Commerce.Tests.Part007.BackOfficeSiteTests;
using static Commerce.Tests.Part007.OrderViewCommandsTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// A shipping method given its markets in its edit view in xsp4, and the order dialogs that offer the methods of the
    /// order's market: the shipment's method dialog and the line-item move dialog.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ShippingMethodMarketsTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=";

        /// <summary>
        /// A method saved with the default market (moved to the chosen side of its markets list) belongs to it, one saved
        /// without has no market. On an order of the default market, whose shipment of two lines ships from a warehouse of a
        /// catalog import's warehouse file (a fulfilment centre), the method dialog and the move dialog offer the first method
        /// and not the second; moving no quantity makes no shipment, moving one shirt makes a new shipment of that method.
        /// </summary>
        [Fact]
        public void AShippingMethodOfAMarketIsOfferedByTheOrdersDialogs()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string s = Guid.NewGuid().ToString("N").Substring(0, 8);
                // The warehouse as the catalog import's warehouse file gives it, stocked with both items, imported before the site
                // is opened (the site keeps the warehouses it has read).
                string folder = Path.Combine(Path.GetTempPath(), "warehouses" + s);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, ImportJob.DefaultXmlFileInZip), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Catalogs Version=\"1.0\"><Dictionaries><Warehouses>" +
                    "<Warehouse><Code>FC" + s + "</Code><Name>Centre</Name><IsActive>true</IsActive></Warehouse></Warehouses></Dictionaries></Catalogs>");
                Assert.True(new ImportJob(Path.Combine(folder, ImportJob.DefaultXmlFileInZip), false).Execute(m => { }, CancellationToken.None));
                Directory.Delete(folder, true);
                var opens = DateTime.UtcNow.AddDays(-1);
                // A pickup location stocked with the cap, and the fulfilment warehouse (the first by its priority: another test's
                // one may come before this one) stocked with both items.
                host.Get<IWarehouseRepository>().Save(new Warehouse { Code = "PU" + s, Name = "Pickup" + s, IsActive = true, IsPickupLocation = true,
                    ContactInformation = new WarehouseContactInformation { Line1 = "1 Quay", City = "Bergen" + s, CountryCode = "NOR" } });
                string fulfilment = host.Get<IFulfillmentWarehouseProcessor>().GetFulfillmentWarehouse(null).Code;
                host.Get<IInventoryService>().Insert(new[] { ("shirt", "FC" + s), ("cap", "FC" + s), ("cap", "PU" + s), ("shirt", fulfilment), ("cap", fulfilment) }
                    .Distinct().Where(r => host.Get<IInventoryService>().Get(r.Item1, r.Item2) == null)
                    .Select(r => new InventoryRecord(r.Item1, r.Item2, true, 10, 0, 0, 0, 0, 0, opens, opens.AddDays(-10), opens, 0, 0)));
                var repository = host.Get<IOrderRepository>();
                var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(OrderCommandTests.Cart(host, Guid.NewGuid())).OrderGroupId);
                order.GetFirstShipment().OrderShipmentStatus = OrderShipmentStatus.InventoryAssigned;
                order.GetFirstShipment().WarehouseCode = "FC" + s;
                repository.Save(order);
                int orderId = order.OrderLink.OrderGroupId;
                var shipment = order.GetFirstShipment();
                var shirt = shipment.LineItems.Single(l => l.Code == "shirt");
                HttpContext.Current = null;
                string edit = Shell + "ShippingMethod-Edit";
                site.LogInAsAdministrator(edit);
                // The courier and the pickup (a hand-off method, by its name) are the market's.
                foreach (string name in new[] { "Courier" + s, "Freight" + s, "In Store Pickup" })
                {
                    string html = Get(site, edit);
                    if (!name.StartsWith("Freight"))
                        html = site.PostPage(edit, html, "View$MarketList$LeftList", "DEFAULT", "View$MarketList$MoveRight", ">").Content.ReadAsStringAsync().Result;
                    Assert.Equal(!name.StartsWith("Freight"), Regex.IsMatch(html, "RightList\"[^>]*>\\s*<option value=\"DEFAULT\">"));
                    Assert.Equal(HttpStatusCode.Found, site.PostPage(edit, html, "View$MethodName", name, "View$LanguageId", "en", "View$Currency", "USD",
                        "View$BasePrice", "5", "View$IsActive", "on", "View$OptionName", "Generic",
                        "View$OptionClassName", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping",
                        "View$EditSaveControl$SaveButton", "OK").StatusCode);
                }
                string courier = Regex.Match(Get(site, Shell + "ShippingMethods-List&lang=en"), "ShippingMethodId=([0-9a-f-]{36})[^>]*>Courier" + s + "<").Groups[1].Value;
                Assert.Matches("RightList\"[^>]*>\\s*<option value=\"DEFAULT\">", Get(site, edit + "&ShippingMethodId=" + courier));


                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                string page = Get(site, view);
                Func<string, ILineItem, string> dialog = (command, line) => "Apps/Shell/Pages/" + Regex.Match(page, "\"" + command + "\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value
                    .Replace("[ClientParam:ShipmentId]", shipment.ShipmentId.ToString()).Replace("[ClientParam:LineItemId]", line.LineItemId.ToString());
                foreach (string offered in new[] { Get(site, dialog("cmdOrderShippingMethodEdit", shirt)), Get(site, dialog("cmdOrderLineItemMove", shirt)) })
                {
                    // The move dialog selects its first method, which the courier is where no other method of the market comes before it.
                    Assert.Matches("<option (selected=\"selected\" )?value=\"" + courier + "\">Courier" + s + "</option>", offered);
                    Assert.DoesNotContain("Freight" + s, offered);
                }

                string move = dialog("cmdOrderLineItemMove", shirt);
                string form = Get(site, move);
                string quantity = Regex.Match(form, "name=\"([^\"]*tbQuantityToMove)\"").Groups[1].Value;
                string prefix = quantity.Substring(0, quantity.Length - "tbQuantityToMove".Length);
                string save = Regex.Match(WebUtility.HtmlDecode(form), @"__doPostBack\('([^']*btnSave)'").Groups[1].Value;
                string address = Regex.Match(form, "name=\"[^\"]*ddlNewShippingAddress\"[^>]*>\\s*<option[^>]*value=\"([^\"]*)\"").Groups[1].Value;
                foreach (string moved in new[] { "0", "1" })
                    Assert.True(site.PostBackForm(move, "__EVENTTARGET", save, quantity, moved, prefix + "TargetShipment", "rbNewShipment",
                        prefix + "ddlNewShippingMethod", courier, prefix + "ddlNewShippingAddress", address).IsSuccessStatusCode);
                page = Click(site, view, Get(site, view), "SaveChanges");
                var shipments = repository.Load<IPurchaseOrder>(orderId).GetFirstForm().Shipments.ToList();
                Assert.Equal(2, shipments.Count);
                Assert.Equal(new[] { "cap:2", "shirt:1" }, shipments[0].LineItems.Select(l => l.Code + ":" + l.Quantity.ToString("0")).OrderBy(l => l));
                Assert.Equal("shirt:1", shipments[1].LineItems.Select(l => l.Code + ":" + l.Quantity.ToString("0")).Single());
                Assert.Equal(new Guid(courier), shipments[1].ShippingMethodId);
                // Each shipment ships to the order's address, unchanged, the billing address; the new one's stock is requested
                // from the fulfilment warehouse.
                Func<IShipment, string> place = sh => sh.ShippingAddress.Id + ":" + sh.ShippingAddress.City + ":" + sh.ShippingAddress.Email + ":" + sh.WarehouseCode;
                Assert.Equal(new[] { "Billing:Oslo:ann@example.com:FC" + s, "Billing:Oslo:ann@example.com:" + fulfilment }, shipments.Select(place));
                Assert.Single(((IShipmentInventory)shipments[1]).GetOperationKeys(shipments[1].LineItems.Single()));

                // One cap moved to a new shipment of the pickup, to the pickup location's address, which choosing the method lists.
                var cap = shipments[0].LineItems.Single(l => l.Code == "cap");
                move = dialog("cmdOrderLineItemMove", cap);
                string pickup = Regex.Match(Get(site, move), "<option value=\"([0-9a-f-]{36})\">In Store Pickup</option>").Groups[1].Value;
                string chosen = site.PostPage(move, Get(site, move), "__EVENTTARGET", prefix + "ddlNewShippingMethod", prefix + "ddlNewShippingMethod", pickup,
                    prefix + "TargetShipment", "rbNewShipment").Content.ReadAsStringAsync().Result;
                address = Regex.Match(chosen, "<option[^>]*value=\"(OA-?\\d+)\">Pickup" + s + "<").Groups[1].Value;
                Assert.True(site.PostPage(move, chosen, "__EVENTTARGET", save, quantity, "1", prefix + "TargetShipment", "rbNewShipment",
                    prefix + "ddlNewShippingMethod", pickup, prefix + "ddlNewShippingAddress", address).IsSuccessStatusCode);
                Click(site, view, Get(site, view), "SaveChanges");
                shipments = repository.Load<IPurchaseOrder>(orderId).GetFirstForm().Shipments.ToList();
                Assert.Equal(new[] { "Billing:Oslo:ann@example.com:FC" + s, "Billing:Oslo:ann@example.com:" + fulfilment, "Pickup" + s + ":Bergen" + s + "::PU" + s },
                    shipments.Select(place));
                Assert.Equal(new[] { "cap:1", "shirt:1" }, shipments[0].LineItems.Select(l => l.Code + ":" + l.Quantity.ToString("0")).OrderBy(l => l));
                Assert.Equal("cap:1", shipments[2].LineItems.Select(l => l.Code + ":" + l.Quantity.ToString("0")).Single());
                Assert.Equal(new Guid(pickup), shipments[2].ShippingMethodId);
                Assert.Single(((IShipmentInventory)shipments[2]).GetOperationKeys(shipments[2].LineItems.Single()));
            }
        }
    }
}
