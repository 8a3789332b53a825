using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// The commands of the order views' toolbars, their lists' toolbars and rows and their modules' buttons, run in xsp4
    /// as their clicks post them.
    /// </summary>
    [Collection("ServiceLocator")]
    public class OrderViewCommandsTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=";

        /// <summary>
        /// A shipment's line item list gives its rows' move action, whose dialog moves a quantity of the line item to a new
        /// shipment (in edit mode until saved), and the shipment's commands: cancelling an order's only shipment cancels the order.
        /// </summary>
        [Fact]
        public void ALineItemIsMovedToANewShipmentAndAShipmentCancelledFromItsLineItemsList()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                int orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
                var placed = repository.Load<IPurchaseOrder>(orderId);
                placed.GetFirstShipment().OrderShipmentStatus = OrderShipmentStatus.InventoryAssigned;
                // The move dialog offers the methods of the order's market for a shipment served from a fulfilment centre.
                string code = "W" + Guid.NewGuid().ToString("N").Substring(0, 9);
                host.Get<Mediachase.Commerce.Inventory.IWarehouseRepository>().Save(new Mediachase.Commerce.Inventory.Warehouse { Code = code, Name = code,
                    IsActive = true, IsFulfillmentCenter = true, ContactInformation = new Mediachase.Commerce.Inventory.WarehouseContactInformation() });
                placed.GetFirstShipment().WarehouseCode = code;
                // The move's inventory step keeps the lines that their warehouses stock: this one's, and the new shipment's fulfilment
                // warehouse (the first by its priority: this one on a fresh database, else another test's).
                string fulfilment = host.Get<IFulfillmentWarehouseProcessor>().GetFulfillmentWarehouse(null).Code;
                var inventory = host.Get<Mediachase.Commerce.InventoryService.IInventoryService>();
                inventory.Insert(new[] { ("shirt", code), ("cap", code), ("shirt", fulfilment), ("cap", fulfilment) }.Distinct()
                    .Where(r => inventory.Get(r.Item1, r.Item2) == null).Select(r => LineItemMoveTests.Stock(r.Item1, r.Item2)));
                Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
                var methods = new Mediachase.Commerce.Orders.Dto.ShippingMethodDto();
                methods.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
                methods.ShippingMethod.Rows.Add(methodId, optionId, "en", "Post" + code, "Post", 5m, "USD", true, false, 0);
                methods.MarketShippingMethods.Rows.Add(placed.MarketId.Value, methodId);
                ShippingManager.SaveShipping(methods);
                repository.Save(placed);
                HttpContext.Current = null;
                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                Assert.Contains(">shirt</td>", html);
                string add = "Apps/Shell/Pages/" + Regex.Match(html, "\"cmdOrderLineItemAdd\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value;
                // The toolbar's add command opens the catalog entry search for the shipment, which stops at the catalog's licence check.
                add = add.Replace("[ClientParam:ContainerId]", placed.GetFirstShipment().ShipmentId.ToString());
                Assert.Contains("No valid licence was found for Mediachase.Commerce.Catalog.CatalogContext", site.Client.GetAsync(add).Result.Content.ReadAsStringAsync().Result);
                // A row's move action opens the move dialog for its line item and shipment.
                var shirt = placed.GetFirstShipment().LineItems.Single(l => l.Code == "shirt");
                var move = Regex.Match(html, "\"cmdOrderLineItemMove\":\\{[^}]*\"url\":\"([^\"]*)\"");
                Assert.True(move.Success && WebUtility.HtmlDecode(html).Contains("\"LineItemId\":\"" + shirt.LineItemId + "\",\"ShipmentId\""), html);
                string moveUrl = "Apps/Shell/Pages/" + move.Groups[1].Value.Replace("[ClientParam:ShipmentId]", placed.GetFirstShipment().ShipmentId.ToString())
                    .Replace("[ClientParam:LineItemId]", shirt.LineItemId.ToString());
                string dialog = Get(site, moveUrl);
                Assert.Matches("name=\"[^\"]*tbQuantityToMove\"", dialog);
                string quantity = Regex.Match(dialog, "name=\"([^\"]*tbQuantityToMove)\"").Groups[1].Value;
                string saveMove = Regex.Match(WebUtility.HtmlDecode(dialog), @"__doPostBack\('([^']*btnSave)'").Groups[1].Value;
                string prefix = quantity.Substring(0, quantity.Length - "tbQuantityToMove".Length);
                string address = Regex.Match(dialog, "name=\"[^\"]*ddlNewShippingAddress\"[^>]*>\\s*<option[^>]*value=\"([^\"]*)\"").Groups[1].Value;
                var moved = site.PostBackForm(moveUrl, "__EVENTTARGET", saveMove, quantity, "1", prefix + "TargetShipment", "rbNewShipment",
                    prefix + "ddlNewShippingMethod", methodId.ToString(), prefix + "ddlNewShippingAddress", address);
                Assert.True(moved.IsSuccessStatusCode, moved.Content.ReadAsStringAsync().Result);
                html = Get(site, view);
                Assert.Contains("Shipment #2", html);
                Click(site, view, html, "SaveChanges");
                var order = repository.Load<IPurchaseOrder>(orderId);
                Assert.Equal(new[] { 1m, 1m }, order.GetFirstForm().Shipments.Select(s => s.LineItems.Single(l => l.Code == "shirt").Quantity));

                // Another order's only shipment is cancelled by its cancel command, which cancels the order too.
                var other = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId);
                other.GetFirstShipment().OrderShipmentStatus = OrderShipmentStatus.InventoryAssigned;
                repository.Save(other);
                HttpContext.Current = null;
                view = Shell + "PurchaseOrder-ObjectView&id=" + other.OrderLink.OrderGroupId;
                Run(site, view, Get(site, view), "CancelShipment");
                order = repository.Load<IPurchaseOrder>(other.OrderLink.OrderGroupId);
                Assert.Equal(OrderShipmentStatus.Cancelled, order.GetFirstShipment().OrderShipmentStatus);
                Assert.Equal(OrderStatus.Cancelled, order.OrderStatus);
            }
        }

        /// <summary>
        /// The purchase order view shows the order's return with its buttons: acknowledging the receipt of its items makes it
        /// wait for completion, whose button then opens the complete-return dialog; the exchange order made for it is opened
        /// by the return's view-exchange button.
        /// </summary>
        [Fact]
        public void AReturnsReceiptIsAcknowledgedInThePurchaseOrderView()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                ReturnExchangeHandlerTests.ShippedOrderWithReturn(host, out int orderId);
                int returnFormId = repository.Load<IPurchaseOrder>(orderId).ReturnForms.Single().OrderFormId;
                HttpContext.Current = null;
                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                Assert.DoesNotContain("_CompleteReturn_0\"", html);
                html = Click(site, view, html, "AcknowledgeReceipt");
                Assert.Equal(ReturnFormStatus.AwaitingCompletion, repository.Load<IPurchaseOrder>(orderId).ReturnForms.Single().Status);
                Assert.Contains("_CompleteReturn_0\"", html);
                Assert.Contains("_v=OrderCompleteReturnForm", html);
                Assert.DoesNotContain("_ViewExchangeOrder_0\"", html);
                html = Click(site, view, html, "CreateExchangeOrder");
                var exchange = ReturnExchangeManager.GetExchangeOrderForReturnForm((OrderForm)repository.Load<IPurchaseOrder>(orderId).ReturnForms.Single());
                Assert.NotNull(exchange);
                var open = Regex.Match(html, "\"cmdReturnViewExchangeOrder\":\\{[^}]*\"url\":\"([^\"]*)\"");
                Assert.True(open.Success && html.Contains("_ViewExchangeOrder_0\""), html);
                string redirect = "Apps/Shell/Pages/" + open.Groups[1].Value.Replace("[ClientParam:ContainerId]", returnFormId.ToString());
                Assert.Contains("CSOrderClient.ViewOrder2(\"PurchaseOrder\"," + exchange.OrderGroupId + ",", Get(site, redirect));
            }
        }

        /// <summary>
        /// A note is added in the notes list's dialog and another deleted by its row's action, both in the order's edit
        /// mode; saving the changes saves the order's notes so.
        /// </summary>
        [Fact]
        public void ANoteIsAddedAndAnotherDeletedFromThePurchaseOrdersNotesInEditMode()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId);
                var note = order.CreateOrderNote();
                (note.Type, note.Title, note.Detail, note.Created) = ("Custom", "Call", "Old note", DateTime.UtcNow);
                order.Notes.Add(note);
                repository.Save(order);
                int orderId = order.OrderLink.OrderGroupId;
                int noteId = repository.Load<IPurchaseOrder>(orderId).Notes.Single().OrderNoteId.Value;
                HttpContext.Current = null;
                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                AddNote(site, Get(site, view), "cmdOrderNoteAdd", "New note");

                string html = Get(site, view);
                Assert.Contains(">New note</td>", html);
                Assert.Single(repository.Load<IPurchaseOrder>(orderId).Notes);
                html = Click(site, view, html, "SaveChanges");
                var added = repository.Load<IPurchaseOrder>(orderId).Notes.Single(n => n.Detail == "New note");

                // Only the user's own notes are deleted (the old note has another author), in edit mode until saved.
                Assert.Empty(DeleteNote(html, noteId));
                html = site.PostBackForm(view, "__EVENTTARGET", "CM", "__EVENTARGUMENT", DeleteNote(html, added.OrderNoteId.Value)).Content.ReadAsStringAsync().Result;
                Assert.DoesNotContain(">New note</td>", html);
                Assert.Equal(2, repository.Load<IPurchaseOrder>(orderId).Notes.Count);
                Click(site, view, html, "SaveChanges");
                Assert.Equal("Old note", repository.Load<IPurchaseOrder>(orderId).Notes.Single().Detail);
            }
        }

        /// <summary>
        /// The payment plan's new payment command opens the payment dialog, its cancel command cancels it; a note added in
        /// its notes list's dialog (in the plan's edit mode) is saved by the plan's save command.
        /// </summary>
        [Fact]
        public void APaymentPlansNoteIsSavedAndThePlanCancelledFromItsToolbar()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                int planId = repository.SaveAsPaymentPlan(Cart(host, Guid.NewGuid())).OrderGroupId;
                HttpContext.Current = null;
                string view = Shell + "PaymentPlan-ObjectView&id=" + planId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                string create = Regex.Match(html, "\"cmdOrderPaymentCreatePP\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value;
                Assert.Contains("<select", Get(site, "Apps/Shell/Pages/" + create));
                html = Command(site, view, html, "cmdCancelPaymentPlan");
                Assert.Equal(OrderStatus.Cancelled, repository.Load<IPaymentPlan>(planId).OrderStatus);
                AddNote(site, html, "cmdOrderNoteAddPP", "Plan note");
                html = Get(site, view);
                Assert.Contains(">Plan note</td>", html);
                Assert.DoesNotContain(repository.Load<IPaymentPlan>(planId).Notes, n => n.Detail == "Plan note");
                Command(site, view, html, "cmdSaveChangesPP");
                Assert.Contains(repository.Load<IPaymentPlan>(planId).Notes, n => n.Detail == "Plan note");
            }
        }

        /// <summary>
        /// A cart's note added in its notes list's dialog is saved at once and deleted by its row's action; the cart's toolbar
        /// makes a purchase order of the cart.
        /// </summary>
        [Fact]
        public void ACartsNoteIsAddedAndDeletedAndTheCartMadeAPurchaseOrder()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var customerId = Guid.NewGuid();
                var cart = Cart(host, customerId);
                repository.Save(cart);
                int cartId = cart.OrderLink.OrderGroupId;
                HttpContext.Current = null;
                string view = Shell + "ShoppingCart-ObjectView&id=" + cartId + "&customerid=" + customerId;
                site.LogInAsAdministrator(view);
                AddNote(site, Get(site, view), "cmdCartNoteAdd", "Cart note");
                var note = repository.Load<ICart>(cartId).Notes.Single();
                Assert.Equal("Cart note", note.Detail);
                string html = Get(site, view);
                var delete = Regex.Match(WebUtility.HtmlDecode(html), @"raiseScriptCommandHandler\('cmdCartNoteDelete', '(\{[^']*""OrderNoteId"":""" + note.OrderNoteId + @"""[^']*)'\)");
                Assert.True(delete.Success, html);
                html = site.PostBackForm(view, "__EVENTTARGET", "CM", "__EVENTARGUMENT", delete.Groups[1].Value).Content.ReadAsStringAsync().Result;
                Assert.DoesNotContain(">Cart note</td>", html);
                Assert.Empty(repository.Load<ICart>(cartId).Notes);
                // Making the purchase order stops at the catalog's licence check, which the command reports.
                html = Command(site, view, html, "cmdCartCreatePurchaseOrder");
                Assert.Contains("Failed to create Purchase Order. Error: No valid licence was found", html);
                Assert.Empty(Mediachase.Commerce.Orders.OrderContext.Current.GetPurchaseOrders(customerId));
            }
        }

        /// <summary>
        /// The payments list checks its rows (the row's key on its check box) and its toolbar deletes the checked payments, in
        /// the order's edit mode; saving the changes removes them from the order. A shipment's line item list deletes its checked
        /// line items up to the catalog's licence check.
        /// </summary>
        [Fact]
        public void ACheckedPaymentIsDeletedFromThePurchaseOrdersPaymentsInEditMode()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                int orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
                int paymentId = repository.Load<IPurchaseOrder>(orderId).GetFirstForm().Payments.Single().PaymentId;
                HttpContext.Current = null;
                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);

                // The toolbar's command with the checked rows' keys (GridSelectedItems), as the grid's script (the command's
                // BeforeClientScript) posts them.
                Assert.Contains("function relatedGridCheckedItems(params)", html);
                Assert.Matches(@"cmdOrderPaymentDelete[^}]*beforeClientScript[^}]*relatedGridCheckedItems", html);
                string key = Regex.Match(html, @"name=""View\$Payments\$[^""]*"" primaryKeyId=""([^""]*)""").Groups[1].Value;
                Assert.Equal(paymentId.ToString(), key);
                html = DeleteChecked(site, view, html, "DeletePayment", key);
                Assert.DoesNotContain("primaryKeyId=\"" + key + "\"", html);
                Assert.Single(repository.Load<IPurchaseOrder>(orderId).GetFirstForm().Payments);
                html = Click(site, view, html, "SaveChanges");
                Assert.Empty(repository.Load<IPurchaseOrder>(orderId).GetFirstForm().Payments);

                // A shipment's line item list deletes its checked line items (the row's key: the line item's and the shipment's ids);
                key = Regex.Match(html, @"name=""View\$Shipments\$[^""]*"" primaryKeyId=""([^""]*)""").Groups[1].Value;
                html = DeleteChecked(site, view, html, "DeleteLineItem", key);
                // Its removal runs the cart validation, which stops at the catalog's licence check.
                Assert.Contains("No valid licence was found", html);
                Assert.Equal(2, repository.Load<IPurchaseOrder>(orderId).GetFirstForm().GetAllLineItems().Count());
            }
        }

        /// <summary>Adds a note in the dialog that the notes list's add command opens, as its OK posts it.</summary>
        private static void AddNote(BackOfficeSiteTests site, string html, string command, string text)
        {
            string dialog = "Apps/Shell/Pages/" + Regex.Match(html, "\"" + command + "\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value;
            html = Get(site, dialog);
            string title = Regex.Match(html, "name=\"([^\"]*tbNoteTitle)\"").Groups[1].Value;
            string detail = Regex.Match(html, "name=\"([^\"]*tbNoteText)\"").Groups[1].Value;
            string save = Regex.Match(WebUtility.HtmlDecode(html), @"__doPostBack\('([^']*btnSave)'").Groups[1].Value;
            Assert.True(save.Length > 0 && title.Length > 0, html);
            var saved = site.PostBackForm(dialog, "__EVENTTARGET", save, title, "Visit", detail, text);
            Assert.True(saved.IsSuccessStatusCode, saved.Content.ReadAsStringAsync().Result);
        }

        /// <summary>The command of the delete action of the note's row, as its click posts it ("" if the row has none).</summary>
        private static string DeleteNote(string html, int noteId)
        {
            return Regex.Match(WebUtility.HtmlDecode(html), @"raiseScriptCommandHandler\('cmdOrderNoteDelete', '(\{[^']*""OrderNoteId"":""" + noteId + @"""[^']*)'\)").Groups[1].Value;
        }

        /// <summary>Posts the command of the list toolbar's button with the checked row's key, as the grid's script does.</summary>
        internal static string DeleteChecked(BackOfficeSiteTests site, string url, string html, string button, string key)
        {
            var call = Regex.Match(html, @"\\""id\\"":\\""" + button + @"\\"".*?raiseScriptCommandHandler\(\\\\u0027[^\\]*\\\\u0027, \\\\u0027(.*?)\\\\u0027\)");
            Assert.True(call.Success, html);
            string args = call.Groups[1].Value.Replace("\\\\\\\"", "\"").Replace("\"CommandArguments\":{", "\"CommandArguments\":{\"GridSelectedItems\":\"" + key + ";\",");
            return site.PostBackForm(url, "__EVENTTARGET", "CM", "__EVENTARGUMENT", args).Content.ReadAsStringAsync().Result;
        }

        /// <summary>Runs the command of the list toolbar's button (a JsToolbar, which gives its handlers in its script).</summary>
        internal static string Run(BackOfficeSiteTests site, string url, string html, string button)
        {
            var call = Regex.Match(html, @"\\""id\\"":\\""" + button + @"\\"".*?raiseScriptCommandHandler\(\\\\u0027[^\\]*\\\\u0027, \\\\u0027(.*?)\\\\u0027\)");
            Assert.True(call.Success, html);
            var response = site.PostBackForm(url, "__EVENTTARGET", "CM", "__EVENTARGUMENT", call.Groups[1].Value.Replace("\\\\\\\"", "\""));
            string result = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, result);
            return result;
        }

        /// <summary>Runs the command of a buttons holder's button (whose client id ends in the button's id, and its index in a repeater).</summary>
        internal static string Click(BackOfficeSiteTests site, string url, string html, string button)
        {
            string tag = Regex.Match(html, "<button id=\"[^\"]*_" + button + "(?:_0)?\"[^>]*>").Value;
            var call = Regex.Match(WebUtility.HtmlDecode(tag), @"raiseScriptCommandHandler\('[^']*', '(.*)'\)");
            Assert.True(call.Success, tag);
            var response = site.PostBackForm(url, "__EVENTTARGET", "CM", "__EVENTARGUMENT", call.Groups[1].Value);
            string result = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, result);
            return result;
        }

        /// <summary>Runs the command of the view toolbar's link, as its click posts it.</summary>
        internal static string Command(BackOfficeSiteTests site, string url, string html, string command)
        {
            var call = Regex.Match(WebUtility.HtmlDecode(html), @"href=""javascript:raiseScriptCommandHandler\('" + command + @"', '(.*?)'\);""");
            Assert.True(call.Success, html);
            var response = site.PostBackForm(url, "__EVENTTARGET", "CM", "__EVENTARGUMENT", call.Groups[1].Value);
            string result = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, result);
            return result;
        }

        /// <summary>
        /// The purchase order view shows each shipment's shipping information, whose edit-method button opens the shipping
        /// method dialog: its OK sets the shipment's method (in edit mode until saved).
        /// </summary>
        [Fact]
        public void AShipmentsShippingMethodIsChangedInItsShippingInformationsDialog()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId);
                Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
                var methods = new Mediachase.Commerce.Orders.Dto.ShippingMethodDto();
                methods.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
                methods.ShippingMethod.Rows.Add(methodId, optionId, "en", "Express" + methodId.ToString("N"), "Express", 9m, "USD", true, false, 0);
                methods.MarketShippingMethods.Rows.Add(order.MarketId.Value, methodId);
                ShippingManager.SaveShipping(methods);
                int orderId = order.OrderLink.OrderGroupId, shipmentId = order.GetFirstShipment().ShipmentId;
                HttpContext.Current = null;
                string view = Shell + "PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                Assert.Contains("raiseScriptCommandHandler('cmdOrderShippingMethodEdit'", WebUtility.HtmlDecode(html));
                string dialogUrl = "Apps/Shell/Pages/" + Regex.Match(html, "\"cmdOrderShippingMethodEdit\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value
                    .Replace("[ClientParam:ShipmentId]", shipmentId.ToString());
                string dialog = Get(site, dialogUrl);
                string list = Regex.Match(dialog, "name=\"([^\"]*ddlShippingMethods)\"").Groups[1].Value;
                Assert.Contains("value=\"" + methodId + "\"", dialog);
                string save = Regex.Match(WebUtility.HtmlDecode(dialog), @"__doPostBack\('([^']*btnSave)'").Groups[1].Value;
                var saved = site.PostBackForm(dialogUrl, "__EVENTTARGET", save, list, methodId.ToString());
                Assert.True(saved.IsSuccessStatusCode, saved.Content.ReadAsStringAsync().Result);
                Assert.NotEqual(methodId, repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().ShippingMethodId);
                Click(site, view, Get(site, view), "SaveChanges");
                Assert.Equal(methodId, repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().ShippingMethodId);
            }
        }

        /// <summary>
        /// A shipment's "Edit address" and the billing address block's open the address dialog, which offers the order's
        /// addresses (the one in use selected). Its OK sends the shipment to the address picked in edit mode, and the order
        /// is recalculated: its lines, of a tax category taxed 10 % in the USA, shipped to Oslo at 40.00 untaxed, are taxed
        /// 4.00 at the office in the USA; it returns the billing address to the block as the view posts it back. The save
        /// keeps both, on a purchase order and on a payment plan.
        /// </summary>
        [Theory]
        [InlineData("PurchaseOrder-ObjectView")]
        [InlineData("PaymentPlan-ObjectView")]
        public void AShipmentsAndTheBillingAddressAreChangedInTheAddressDialog(string viewName)
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                bool plan = viewName == "PaymentPlan-ObjectView";
                int orderId = plan ? repository.SaveAsPaymentPlan(Cart(host, Guid.NewGuid())).OrderGroupId : repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
                Func<OrderGroup> load = () => plan ? (OrderGroup)repository.Load<IPaymentPlan>(orderId) : (OrderGroup)repository.Load<IPurchaseOrder>(orderId);
                var order = load();
                var office = order.OrderAddresses.AddNew();
                (office.Name, office.City, office.CountryCode) = ("Office", "Boston", "USA");
                string category = "Wear" + Guid.NewGuid().ToString("N").Substring(0, 8), file = System.IO.Path.GetTempFileName();
                var categories = new Mediachase.Commerce.Catalog.Dto.CatalogTaxDto();
                var row = categories.TaxCategory.NewTaxCategoryRow();
                row.Name = category;
                categories.TaxCategory.AddTaxCategoryRow(row);
                Mediachase.Commerce.Catalog.Managers.CatalogTaxManager.SaveTaxCategory(categories);
                System.IO.File.WriteAllLines(file, new[] { "JurisdictionName,StateProvinceCode,CountryCode,ZipPostalCodeStart,ZipPostalCodeEnd,City,District,County,GeoCode,JurisdictionCode," +
                    "JurisdictionGroupName,JurisdictionGroupCode,TaxNativeName,TaxName,SortOrder,LanguageCode,TaxCategory,Percentage,EffectiveDate,TaxType",
                    "USA,null,USA,null,null,null,null,null,null," + category + ",USA," + category + ",Sales tax," + category + ",1,en," + category + ",10,2026-01-01 00:00:00,SalesTax" });
                new Mediachase.Commerce.Orders.ImportExport.TaxImportExport().Import(file);
                foreach (ILineItem lineItem in order.OrderForms[0].LineItems)
                    lineItem.TaxCategoryId = row.TaxCategoryId;
                OrderStatusManager.RecalculatePurchaseOrder(order);
                repository.Save(order);
                // The warehouse the shipment's line items are then served from.
                host.Get<Mediachase.Commerce.Inventory.IWarehouseRepository>().Save(new Mediachase.Commerce.Inventory.Warehouse { Code = category, Name = category, IsActive = true,
                    IsPrimary = true, IsFulfillmentCenter = true, ContactInformation = new Mediachase.Commerce.Inventory.WarehouseContactInformation() });
                HttpContext.Current = null;
                string view = Shell + viewName + "&id=" + orderId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                foreach (string command in new[] { "cmdShipmentAddressEdit", "cmdOrderAddressEdit" })
                {
                    string dialogUrl = "Apps/Shell/Pages/" + Regex.Match(html, "\"" + command + (plan ? "PP" : "") + "\":\\{[^}]*\"url\":\"([^\"]*)\"").Groups[1].Value
                        .Replace("[ClientParam:ShipmentId]", order.OrderForms[0].Shipments[0].ShipmentId.ToString());
                    string dialog = Get(site, dialogUrl);
                    Assert.Contains("<option selected=\"selected\" value=\"Billing\">Billing</option>", dialog);
                    Assert.Contains("<option value=\"Office\">Office</option>", dialog);
                    string list = Regex.Match(dialog, "name=\"([^\"]*ddlAddresses)\"").Groups[1].Value;
                    string save = Regex.Match(WebUtility.HtmlDecode(dialog), @"__doPostBack\('([^']*btnSave)'").Groups[1].Value;
                    string closed = site.PostBackForm(dialogUrl, "__EVENTTARGET", save, list, "Office").Content.ReadAsStringAsync().Result;
                    // The dialog's close refreshes the view, posting back what the dialog returns.
                    string back = Regex.Match(closed, @"window\.parent\.McCommandHandlerRefreshWindow\('([^']*)'\)").Groups[1].Value;
                    html = site.PostBackForm(view, "__EVENTTARGET", "CM", "__EVENTARGUMENT", back).Content.ReadAsStringAsync().Result;
                }
                Assert.Equal("Billing", load().OrderForms[0].BillingAddressId);
                html = plan ? Command(site, view, html, "cmdSaveChangesPP") : Click(site, view, html, "SaveChanges");
                var saved = load();
                var form = saved.OrderForms[0];
                Assert.Equal(new[] { "Office", "Office", "Office" }, new[] { form.Shipments[0].ShippingAddressId, form.BillingAddressId, form.Payments[0].BillingAddressId });
                Assert.Equal((0m, 40m, 4m, 44m), (order.TaxTotal, order.Total, saved.TaxTotal, saved.Total));
            }
        }
    }
}
