using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// The dialogs of the purchase order view, each a view of its own, opened in xsp4 as the view's commands open them.
    /// </summary>
    [Collection("ServiceLocator")]
    public class BackOfficeOrderDialogTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=";

        /// <summary>
        /// An order placed in the store's market offers new and processed payments; its payment edited and a return of a
        /// line item are saved with the order, a new payment lists the market's method, a received return is completed,
        /// the order search lists the order, and the entry search and the order information stop at the catalog's
        /// licence check.
        /// </summary>
        [Fact]
        public void ThePurchaseOrderDialogsOpenAndDoTheirJobs()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                int orderId = repository.SaveAsPurchaseOrder(OrderCommandTests.Cart(host, Guid.NewGuid())).OrderGroupId;
                var order = repository.Load<IPurchaseOrder>(orderId);
                var payment = order.GetFirstForm().Payments.Single();
                int shipmentId = order.GetFirstForm().Shipments.Single().ShipmentId;
                // The payment's method is one of the store's default language (en-us, which the payment edit lists); the
                // order's market (of language en) has a method of its own.
                using (var connection = new System.Data.SqlClient.SqlConnection(Part015.DatabaseHost.ConnectionString))
                {
                    connection.Open();
                    var command = new System.Data.SqlClient.SqlCommand("update PaymentMethod set LanguageId = 'en-us' where PaymentMethodId = @Id; " +
                        "insert into PaymentMethod (PaymentMethodId, Name, LanguageId, SystemKeyword, PaymentImplementationClassName) values (@Market, 'Invoice', 'en', @Keyword, @ClassName); " +
                        "insert into MarketPaymentMethods (MarketId, PaymentMethodId) values ('DEFAULT', @Market)", connection);
                    command.Parameters.AddWithValue("@Id", payment.PaymentMethodId);
                    var market = Guid.NewGuid();
                    command.Parameters.AddWithValue("@Market", market);
                    command.Parameters.AddWithValue("@Keyword", "invoice" + market.ToString("N").Substring(0, 8));
                    command.Parameters.AddWithValue("@ClassName", typeof(OtherPayment).FullName + ", Mediachase.Commerce");
                    command.ExecuteNonQuery();
                }
                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                Assert.Contains("id=\"CreatePayment\"", html);
                Assert.Contains("id=\"ProcessPayment\"", html);
                Assert.DoesNotContain("Order is in edit mode", html);

                // The payment edited in its dialog, and a return of one shirt begun in the create-return dialog (its grid's
                // add button opens the return line item dialog), are saved with the order by the save button of the view's
                // edit mode marker, shown while the order is in edit mode; leaving edit mode hides it and offers the hold again.
                string edit = Shell + "OrderPaymentEdit&id=" + orderId + "&PaymentId=" + payment.PaymentId + "&CommandViewName=PurchaseOrder-ObjectView&commandName=cmdOrderPaymentEdit";
                Assert.Contains("Other Payment", Get(site, edit));
                Assert.True(site.PostBackForm(edit, "View$PaymentMethodList", payment.PaymentMethodId.ToString(), "View$Name", "Cash",
                    "View$Amount", "35.00", "View$PaymentStatus", "Processed", "View$btnSave", "OK").IsSuccessStatusCode);
                string createReturn = Shell + "OrderCreateReturnForm&id=" + orderId + "&ReturnOrderFormId=&ShipmentId=" + shipmentId + "&GridViewId=ReturnLineItem-List&ReturnCommand=cmd_NeedRebind";
                html = Get(site, createReturn);
                Assert.Contains("View_MyListView_emptyTable", html);
                var add = Regex.Match(html, "\"cmdOrderReturnLineItemAdd\":\\{[^}]*\"url\":\"([^\"]*)\"");
                Assert.True(add.Success, html);
                string addItem = "Apps/Shell/Pages/" + add.Groups[1].Value;
                var shirt = Regex.Match(Get(site, addItem), "<option[^>]*value=\"(\\d+)\">shirt</option>");
                Assert.True(site.PostBackForm(addItem, "View$OriginalLineItems", shirt.Groups[1].Value, "View$ReturnQuantity", "1", "View$btnSave", "OK").IsSuccessStatusCode);
                Assert.Contains("<td>shirt</td>", Get(site, createReturn));
                Assert.True(site.PostBackForm(createReturn, "View$tbComments", "Too small", "View$btnSave", "OK").IsSuccessStatusCode);
                html = Get(site, view);
                Assert.Contains("Order is in edit mode", html);
                html = site.RunToolbarCommand(view, html, "SaveChanges");
                Assert.DoesNotContain("id=\"HoldOrder\"", html);
                html = site.RunToolbarCommand(view, html, "CancelChanges");
                Assert.Contains("id=\"HoldOrder\"", html);
                Assert.DoesNotContain("Order is in edit mode", html);
                Assert.DoesNotContain("_CancelChanges\"", html);

                // An order another user edits names that user; the marker offers the unlock alone, which ends the edit mode.
                var editor = Mediachase.Commerce.Customers.CustomerContact.CreateInstance();
                editor.FirstName = "Bo";
                editor.LastName = "Berg";
                editor.FullName = "Bo Berg";
                OrderGroupLockManager.LockOrderGroup(orderId, (Guid)editor.SaveChanges().PrimaryKeyId.Value);
                html = Get(site, view);
                Assert.Contains("(Bo Berg).", html);
                Assert.DoesNotContain("_SaveChanges\"", html);
                html = site.RunToolbarCommand(view, html, "Unlock");
                Assert.Contains("id=\"HoldOrder\"", html);
                Assert.DoesNotContain("(Bo Berg).", html);
                var saved = repository.Load<IPurchaseOrder>(orderId);
                Assert.Equal(35m, saved.GetFirstForm().Payments.Single().Amount);
                Assert.Equal("Processed", saved.GetFirstForm().Payments.Single().Status);
                Assert.Equal(ReturnFormStatus.AwaitingStockReturn, saved.ReturnForms.Single().Status);
                Assert.Equal(1m, saved.ReturnForms.Single().GetAllReturnLineItems().Single(i => i.Code == "shirt").ReturnQuantity);

                // A new payment offers the market's method.
                Assert.Contains(">Invoice</option>", Get(site, Shell + "OrderPaymentCreate&id=" + orderId + "&CommandViewName=PurchaseOrder-ObjectView"));

                // A return whose items were received is completed in its dialog.
                int returnOrderId = repository.SaveAsPurchaseOrder(OrderCommandTests.Cart(host, Guid.NewGuid())).OrderGroupId;
                var legacy = OrderContext.Current.Get<PurchaseOrder>(returnOrderId);
                var returnForm = ReturnExchangeManager.AddNewReturnFormToPurchaseOrder(legacy);
                ReturnExchangeManager.AddNewReturnLineItemToReturnForm(returnForm, legacy.OrderForms[0].LineItems.First(x => x.Code == "shirt"), 1, "Too small");
                legacy.AcceptChanges();
                var returned = repository.Load<IPurchaseOrder>(returnOrderId);
                host.Get<IReturnOrderService>().AcknowledgeReceiptOfItems(returned.ReturnForms.Single());
                repository.Save(returned);
                string complete = Shell + "OrderCompleteReturnForm&id=" + returnOrderId + "&ReturnOrderFormId=" + returned.ReturnForms.Single().OrderFormId + "&ReturnCommand=cmd_NeedRebind";
                Assert.Contains("<span id=\"View_lblItemsTotal\">10.00</span>", Get(site, complete));
                Assert.True(site.PostBackForm(complete, "View$tbAmount", "0.00", "View$btnSave", "OK").IsSuccessStatusCode);
                Assert.Equal(ReturnFormStatus.Complete, repository.Load<IPurchaseOrder>(returnOrderId).ReturnForms.Single().Status);

                Assert.Contains("PurchaseOrder-ObjectView&amp;id=" + orderId + "\"", Get(site, Shell + "OrderSearchList"));
                foreach (string licensed in new[] { "CatalogEntrySearch", "OrderGroupQuickEdit&id=" + orderId })
                {
                    var response = site.Client.GetAsync(Shell + licensed).Result;
                    Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                    Assert.Contains("No valid licence was found for Mediachase.Commerce.Catalog.CatalogContext", response.Content.ReadAsStringAsync().Result);
                }
            }
        }

        /// <summary>
        /// On an order of two shipments (the shirt on the first, the cap on the second), the move dialog's choice of a new
        /// shipment, changed back to the existing one as a browser posts the dialog's radio buttons, moves the shirt to the
        /// second shipment and makes no new one; the shipment details then list the quantities each shipment ships. A cap then
        /// moved to a new shipment, the order notes give the quantities moved.
        /// </summary>
        [Fact]
        public void ALineItemIsMovedToTheExistingShipmentChosenAgainAfterANewOne()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                string code = "W" + Guid.NewGuid().ToString("N").Substring(0, 9);
                host.Get<Mediachase.Commerce.Inventory.IWarehouseRepository>().Save(new Mediachase.Commerce.Inventory.Warehouse { Code = code, Name = code,
                    IsActive = true, IsFulfillmentCenter = true, ContactInformation = new Mediachase.Commerce.Inventory.WarehouseContactInformation() });
                // The warehouse stocks both items, whose stock the move requests anew; the dialog lists a method of the market.
                host.Get<Mediachase.Commerce.InventoryService.IInventoryService>().Insert(new[] { "shirt", "cap" }.Select(c => LineItemMoveTests.Stock(c, code)));
                var methods = new Mediachase.Commerce.Orders.Dto.ShippingMethodDto();
                Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
                methods.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
                methods.ShippingMethod.Rows.Add(methodId, optionId, "en", "Post" + code, "Post", 5m, "USD", true, false, 0);
                methods.MarketShippingMethods.Rows.Add(Mediachase.Commerce.MarketId.Default.Value, methodId);
                ShippingManager.SaveShipping(methods);
                int orderId = LineItemMoveTests.OrderOfTwoShipments(host, code, OrderShipmentStatus.InventoryAssigned);
                var shipments = repository.Load<IPurchaseOrder>(orderId).GetFirstForm().Shipments.ToList();

                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                string move = "Apps/Shell/Pages/" + Regex.Match(Get(site, view), "\"cmdOrderLineItemMove\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value
                    .Replace("[ClientParam:ShipmentId]", shipments[0].ShipmentId.ToString()).Replace("[ClientParam:LineItemId]", shipments[0].LineItems.Single().LineItemId.ToString());
                string dialog = Get(site, move);
                // A browser posts, of the radio buttons of one name, the one checked last.
                var choice = new System.Collections.Generic.Dictionary<string, string>();
                foreach (string button in new[] { "rbNewShipment", "rbExistingShipment" })
                {
                    var radio = Regex.Match(dialog, "<input[^>]*type=\"radio\"[^>]*name=\"([^\"]*)\"[^>]*value=\"(" + button + ")\"");
                    Assert.True(radio.Success, dialog);
                    choice[radio.Groups[1].Value] = radio.Groups[2].Value;
                }
                string quantity = Regex.Match(dialog, "name=\"([^\"]*tbQuantityToMove)\"").Groups[1].Value;
                string save = Regex.Match(WebUtility.HtmlDecode(dialog), @"__doPostBack\('([^']*btnSave)'").Groups[1].Value;
                Assert.True(site.PostBackForm(move, choice.SelectMany(c => new[] { c.Key, c.Value }).Concat(new[] { "__EVENTTARGET", save, quantity, "1",
                    quantity.Replace("tbQuantityToMove", "ddlShipments"), shipments[1].ShipmentId.ToString() }).ToArray()).IsSuccessStatusCode);
                OrderViewCommandsTests.Click(site, view, Get(site, view), "SaveChanges");
                Assert.Equal(new[] { "shirt:1|", "cap:2|shirt:1|" }, repository.Load<IPurchaseOrder>(orderId).GetFirstForm().Shipments
                    .Select(s => string.Concat(s.LineItems.OrderBy(l => l.Code).Select(l => l.Code + ":" + l.Quantity.ToString("0") + "|"))));
                // The shipment details list what each shipment ships now.
                Assert.Equal(new[] { "shirt:1.00|", "cap:2.00|shirt:1.00|" }, shipments.Select(s => string.Concat(Regex.Matches(Get(site, Shell + "ShipmentDetails&OrderGroupId=" +
                    orderId + "&ShipmentId=" + s.ShipmentId), "<td>(cap|shirt)</td><td>[^<]*</td><td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value + ":" + m.Groups[2].Value + "|"))));

                // One of the second shipment's caps moved to a new shipment and saved.
                move = "Apps/Shell/Pages/" + Regex.Match(Get(site, view), "\"cmdOrderLineItemMove\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value
                    .Replace("[ClientParam:ShipmentId]", shipments[1].ShipmentId.ToString()).Replace("[ClientParam:LineItemId]", shipments[1].LineItems.Single(l => l.Code == "cap").LineItemId.ToString());
                dialog = Get(site, move);
                string prefix = quantity.Substring(0, quantity.Length - "tbQuantityToMove".Length);
                string address = Regex.Match(dialog, "name=\"[^\"]*ddlNewShippingAddress\"[^>]*>\\s*<option[^>]*value=\"([^\"]*)\"").Groups[1].Value;
                Assert.True(site.PostBackForm(move, "__EVENTTARGET", save, quantity, "1", prefix + "TargetShipment", "rbNewShipment",
                    prefix + "ddlNewShippingMethod", methodId.ToString(), prefix + "ddlNewShippingAddress", address).IsSuccessStatusCode);
                OrderViewCommandsTests.Click(site, view, Get(site, view), "SaveChanges");
                // The notes give the quantities moved: the dialog's, of each line of the shipment moved to, by its number, and the
                // save's, of the new shipment's line, by its id (0 until saved).
                Assert.Equal(new[] { "2.00, , 2", "1.00, , 2", "1.00, , 3", "1.00, , 0" }, repository.Load<IPurchaseOrder>(orderId).Notes
                    .Where(n => n.Detail.StartsWith("Move line item: ")).Select(n => n.Detail.Substring("Move line item: ".Length)));
            }
        }
    }
}
