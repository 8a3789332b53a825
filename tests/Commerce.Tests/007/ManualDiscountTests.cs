using System;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Security;
using Mediachase.Commerce.Manager.Apps.Order.Modules;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// The line-item dialog's manual discounts, one in percent and one an amount off each item, on a purchase order and
    /// on a cart of the small catalog, past the catalog's licence check (the catalog system of a program that is no web
    /// application, which the dialog's save reads through the cart-prepare workflow and the cart validation).
    /// </summary>
    [Collection("ServiceLocator")]
    public class ManualDiscountTests
    {
        /// <summary>
        /// A cart of 2 x 14.00 of the catalog's variation and 3 x 11.50 of its other wine, shipped from its cellar by a
        /// method of 7.00.
        /// </summary>
        private static ICart Cart(CommerceDatabaseHost host, SmallCatalog catalog)
        {
            var methods = new Mediachase.Commerce.Orders.Dto.ShippingMethodDto();
            Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
            methods.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
            methods.ShippingMethod.Rows.Add(methodId, optionId, "en", "Post" + catalog.Suffix, "Post", 7m, "USD", true, false, 0);
            methods.MarketShippingMethods.Rows.Add(Mediachase.Commerce.MarketId.Default.Value, methodId);
            ShippingManager.SaveShipping(methods);
            var repository = host.Get<IOrderRepository>();
            var factory = host.Get<IOrderGroupFactory>();
            var cart = repository.Create<ICart>(Guid.NewGuid(), Mediachase.Commerce.Orders.Cart.DefaultName);
            cart.MarketId = Mediachase.Commerce.MarketId.Default;
            cart.Currency = new Mediachase.Commerce.Currency("USD");
            var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
            if (!cart.Forms.Contains(form))
                cart.Forms.Add(form);
            var shipment = factory.CreateShipment(cart);
            shipment.ShippingMethodId = methodId;
            shipment.WarehouseCode = catalog.WarehouseCode;
            cart.AddShipment(form, shipment);
            foreach (var (code, quantity, price) in new[] { (catalog.VariationCode, 2m, 14m), (catalog.CrossSellCode, 3m, 11.5m) })
            {
                var lineItem = factory.CreateLineItem(code, cart);
                lineItem.Quantity = quantity;
                lineItem.PlacedPrice = price;
                cart.AddLineItem(shipment, lineItem);
            }
            repository.Save(cart);
            return cart;
        }

        /// <summary>The line-item dialog of the line, as the order's view opens it (its fields as it shows them).</summary>
        private static OrderLineItemEdit Open(int orderGroupId, ILineItem lineItem, int shipmentId, string view, HttpSessionStateContainer session)
        {
            Request("id=" + orderGroupId + "&LineItemId=" + lineItem.LineItemId + "&ContainerId=" + shipmentId + "&CommandViewName=" + view);
            // (The user's session, which keeps the purchase order being edited.)
            SessionStateUtility.RemoveHttpSessionStateFromContext(HttpContext.Current);
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, session);
            var dialog = OrderEditModuleTests.Module<OrderLineItemEdit>(("CodeLabel", new Label()), ("DisplayNameLabel", new Label()), ("ListPrice", new Label()),
                ("Quantity", new TextBox()), ("PlacedPrice", new TextBox()), ("DiscountAmount", new TextBox()), ("DiscountDescription", new TextBox()),
                ("DiscountAmountType", new DropDownList { Items = { new ListItem("%", "1"), new ListItem("Value", "2") } }),
                ("MetaDataTab", new EditTab { MDContext = OrderContext.MetaDataContext, Languages = new[] { "en" } }));
            typeof(OrderLineItemEdit).GetField("_currentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog,
                typeof(CartBaseUserControl).GetProperty("CurrentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog));
            typeof(OrderLineItemEdit).GetMethod("BindData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
            return dialog;
        }

        private static TextBox Field(OrderLineItemEdit dialog, string name) =>
            (TextBox)typeof(OrderLineItemEdit).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);

        private static DropDownList Type(OrderLineItemEdit dialog) =>
            (DropDownList)typeof(OrderLineItemEdit).GetField("DiscountAmountType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);

        /// <summary>Saves the dialog with the quantity and the discount and its type entered (null keeps what it shows).</summary>
        private static void Save(OrderLineItemEdit dialog, string quantity, string discount, string type)
        {
            Field(dialog, "Quantity").Text = quantity ?? Field(dialog, "Quantity").Text;
            Field(dialog, "DiscountAmount").Text = discount ?? Field(dialog, "DiscountAmount").Text;
            Type(dialog).SelectedValue = type ?? Type(dialog).SelectedValue;
            WithApplicationConfiguration(() => { OrderEditModuleTests.Save(dialog); return 0; });
        }

        /// <summary>
        /// The variation given 10 % off and the other wine 2.00 off each bottle, in the line-item dialog, and saved (the
        /// purchase order by its view's save): the order is 60.70 and its line item rows hold 2.80 and 6.00. Opened again
        /// (in a new session, the order loaded anew), the dialogs show each discount; the other wine's quantity changed to 4
        /// there (its discount shown kept), the variation keeps its 2.80, the other wine has 8.00 off, and the order is 70.20.
        /// </summary>
        [Theory]
        [InlineData("PurchaseOrder-ObjectView")]
        [InlineData("ShoppingCart-ObjectView")]
        public void Manual_discounts_of_two_lines_count_and_stay_when_a_quantity_changes(string view)
        {
            var previous = PrincipalInfo.CurrentPrincipal;
            using (var host = SmallCatalog.StartHost())
            try
            {
                PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
                var catalog = SmallCatalog.Create(host, Mediachase.Commerce.MarketId.Default.Value);
                catalog.ListWarehouseFirst(host);
                var repository = host.Get<IOrderRepository>();
                IOrderGroup order = Cart(host, catalog);
                bool purchaseOrder = view == "PurchaseOrder-ObjectView";
                if (purchaseOrder)
                    order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder((ICart)order).OrderGroupId);
                int id = order.OrderLink.OrderGroupId, shipmentId = order.GetFirstShipment().ShipmentId;
                ILineItem variation = order.GetAllLineItems().Single(l => l.Code == catalog.VariationCode), other = order.GetAllLineItems().Single(l => l.Code == catalog.CrossSellCode);
                Func<HttpSessionStateContainer> newSession = () => new HttpSessionStateContainer("s", new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                    20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
                var session = newSession();
                Func<IOrderGroup> load = () => purchaseOrder ? repository.Load<IPurchaseOrder>(id) : repository.Load<ICart>(id);
                Action saveOrder = () => { if (purchaseOrder) Assert.True(Run("Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.SaveChangesHandler"), Messages()); };
                Action<decimal, decimal, decimal> saved = (total, first, second) =>
                {
                    var stored = load();
                    Assert.Equal(total, host.Get<IOrderGroupCalculator>().GetTotal(stored).Amount);
                    Assert.Equal(new[] { first, second }, new[] { variation, other }.Select(l => stored.GetAllLineItems().Single(s => s.LineItemId == l.LineItemId).GetEntryDiscountValue()));
                };

                Save(Open(id, variation, shipmentId, view, session), null, "10", "1");
                Save(Open(id, other, shipmentId, view, session), null, "2", "2");
                saveOrder();
                saved(60.70m, 2.80m, 6.00m);

                // Opened again, in a new session, the dialogs show the discounts.
                session = newSession();
                var shown = new[] { variation, other }.Select(l => Open(id, l, shipmentId, view, session)).ToList();
                Assert.Equal(new[] { "10.00 1", "2.00 2" }, shown.Select(d => Field(d, "DiscountAmount").Text + " " + Type(d).SelectedValue));
                Save(shown[1], "4", null, null);
                saveOrder();
                saved(70.20m, 2.80m, 8.00m);
                catalog.DeleteWarehouse(host);
            }
            finally
            {
                PrincipalInfo.CurrentPrincipal = previous;
            }
        }

        /// <summary>
        /// In the back office (xsp4), the line-item dialog of a purchase order's shirt refuses a discount that is no
        /// number (its validator marks it, and the order is not put in edit mode) and shows, opened again, the discount
        /// then saved, 10 % (the save's cart-prepare workflow reads the catalog, and so stops at its licence check).
        /// </summary>
        [Fact]
        public void The_line_item_dialog_refuses_a_discount_that_is_no_number_and_shows_a_saved_one_again()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(OrderCommandTests.Cart(host, Guid.NewGuid())).OrderGroupId);
                string view = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=PurchaseOrder-ObjectView&id=" + order.OrderLink.OrderGroupId;
                string dialog = view.Replace("PurchaseOrder-ObjectView", "OrderLineItemEdit") + "&LineItemId=" + order.GetAllLineItems().Single(l => l.Code == "shirt").LineItemId +
                    "&ContainerId=" + order.GetFirstShipment().ShipmentId + "&CommandViewName=PurchaseOrder-ObjectView&commandName=cmdOrderLineItemEdit";
                site.LogInAsAdministrator(dialog);
                Func<string, string> save = amount => site.PostBackForm(dialog, "View$Quantity", "2.00", "View$PlacedPrice", "10.00", "View$DiscountAmount", amount,
                    "View$DiscountAmountType", "1", "View$DiscountDescription", "Loyal", "__EVENTTARGET", "View$btnSave").Content.ReadAsStringAsync().Result;

                Assert.Contains("<span id=\"View_DiscountAmountValidator\" style=\"color:Red;\">*</span>", save("ten"));
                Assert.DoesNotContain("Order is in edit mode", BackOfficeSiteTests.Get(site, view));
                save("10");
                Assert.Contains("Order is in edit mode", BackOfficeSiteTests.Get(site, view));
                string html = BackOfficeSiteTests.Get(site, dialog);
                Assert.Contains("value=\"10.00\"", Regex.Match(html, "<input[^>]*name=\"View\\$DiscountAmount\"[^>]*>").Value);
                Assert.Contains("value=\"Loyal\"", Regex.Match(html, "<input[^>]*name=\"View\\$DiscountDescription\"[^>]*>").Value);
                Assert.Matches("<option selected=\"selected\" value=\"1\">%</option>", html);
            }
        }
    }
}
