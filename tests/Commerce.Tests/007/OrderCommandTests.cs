using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's order command handlers, created by type name and invoked as 008's command handling does it
	/// (with the command bar's manager on a page), on orders of two line items in the database stand-in. The order's
	/// id comes from the query string as the order view gives it, the user's session keeps an order being edited, and
	/// the system notes come from the web root's OrderStrings global resources, which the test assembly carries.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderCommandTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.";

		internal static void Request(string query)
		{
			try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
			var context = new HttpContext(new HttpRequest("", "http://localhost/", query), new HttpResponse(new StringWriter()));
			SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
				new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			// (The request is for the application's root: Mono's web configuration, which the handlers read their
			// settings through while a request is current, maps no other path outside a hosted application.)
			UseGlobalResources();
			context.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity("admin"), new[] { "Administrators" });
			HttpContext.Current = context;
		}

		/// <summary>
		/// The web application's compiled global resources (embedded in the test assembly) and their provider, as
		/// ASP.NET sets them when it starts the application.
		/// </summary>
		internal static void UseGlobalResources()
		{
			typeof(HttpContext).GetField("AppGlobalResourcesAssembly", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, typeof(OrderCommandTests).Assembly);
			typeof(HttpContext).GetField("provider_factory", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null,
				Activator.CreateInstance(typeof(HttpContext).Assembly.GetType("System.Web.Compilation.DefaultResourceProviderFactory"), true));
		}

		internal static bool Run(string handlerType, params string[] arguments)
		{
			var handler = AssemblyUtil.LoadObject(handlerType + ", Mediachase.Commerce.Manager");
			var args = new Dictionary<string, string>();
			for (int i = 0; i < arguments.Length; i += 2)
				args.Add(arguments[i], arguments[i + 1]);
			var parameters = new CommandParameters("cmd", args);
			// The page that holds the command bar, with the script manager its startup scripts go to (Page's own
			// constructor reads the hosted web configuration).
			var page = (Page)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Page));
			typeof(Page).GetField("scriptManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page,
				Activator.CreateInstance(typeof(ClientScriptManager), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { page }, null));
			var manager = new CommandManager { Page = page };
			_page = page;
			return WithApplicationConfiguration(() =>
			{
				var enabled = ((ICommandEnableHandler)handler).IsEnable(manager, parameters);
				if (enabled)
					((ICommand)handler).Invoke(manager, parameters);
				return enabled;
			});
		}

		/// <summary>
		/// Runs the code with the application's own configuration file as the configuration system: once System.Web's
		/// configuration system has taken over, Mono's maps no request path outside a hosted application.
		/// </summary>
		internal static T WithApplicationConfiguration<T>(Func<T> code)
		{
			var field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
			var current = field.GetValue(null);
			field.SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
			try
			{
				return code();
			}
			finally
			{
				field.SetValue(null, current);
			}
		}

		private static Page _page;

		/// <summary>The status messages and scripts the last command registered on its page, with its error messages.</summary>
		internal static string Messages()
		{
			var text = Mediachase.Ibn.Web.UI.CHelper.GetErrorMessage() ?? "";
			var entry = typeof(ClientScriptManager).GetField("startupScriptBlocks", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_page.ClientScript);
			for (; entry != null; entry = entry.GetType().GetField("Next").GetValue(entry))
				text += " " + entry.GetType().GetField("Script").GetValue(entry);
			return text;
		}

		/// <summary>A payment method of the generic gateway, which the checkout workflow processes payments with.</summary>
		private static Guid PaymentMethod()
		{
			var id = Guid.NewGuid();
			using (var connection = new System.Data.SqlClient.SqlConnection(DatabaseHost.ConnectionString))
			{
				connection.Open();
				var command = new System.Data.SqlClient.SqlCommand("insert into PaymentMethod (PaymentMethodId, Name, LanguageId, SystemKeyword, ClassName) values (@Id, 'Cash', 'en', @Keyword, @ClassName)", connection);
				command.Parameters.AddWithValue("@Id", id);
				command.Parameters.AddWithValue("@Keyword", "cash" + id.ToString("N").Substring(0, 8));
				command.Parameters.AddWithValue("@ClassName", "Mediachase.Commerce.Plugins.Payment.GenericPaymentGateway, Mediachase.Commerce.Plugins.Payment");
				command.ExecuteNonQuery();
			}
			return id;
		}

		internal static CustomerContact Contact(string email)
		{
			var contact = CustomerContact.CreateInstance();
			contact.FirstName = "Ann";
			contact.LastName = "Buyer";
			contact.Email = email;
			return contact.SaveChanges();
		}

		/// <summary>A cart of two line items with a billing address and a payment, saved.</summary>
		internal static ICart Cart(CommerceDatabaseHost host, Guid customerId)
		{
			var repository = host.Get<IOrderRepository>();
			var factory = host.Get<IOrderGroupFactory>();
			var cart = repository.Create<ICart>(customerId, Mediachase.Commerce.Orders.Cart.DefaultName);
			cart.MarketId = Mediachase.Commerce.MarketId.Default;
			cart.Currency = new Mediachase.Commerce.Currency("USD");
			var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
			if (!cart.Forms.Contains(form))
				cart.Forms.Add(form);
			var shipment = factory.CreateShipment(cart);
			cart.AddShipment(form, shipment);
			foreach (var code in new[] { "shirt", "cap" })
			{
				var lineItem = factory.CreateLineItem(code, cart);
				lineItem.Quantity = 2;
				lineItem.PlacedPrice = 10m;
				cart.AddLineItem(shipment, lineItem);
			}
			var address = factory.CreateOrderAddress(cart);
			address.Id = "Billing";
			address.City = "Oslo";
			address.Email = "ann@example.com";
			shipment.ShippingAddress = address;
			((OrderForm)form).BillingAddressId = address.Id;
			var payment = factory.CreatePayment(cart);
			payment.Amount = 40m;
			payment.PaymentMethodName = "Cash";
			payment.PaymentMethodId = PaymentMethod();
			payment.BillingAddress = address;
			cart.AddPayment(form, payment);
			repository.Save(cart);
			return cart;
		}

		private static string[] Notes(CommerceDatabaseHost host, int orderGroupId)
		{
			return host.Get<IOrderRepository>().Load<IPurchaseOrder>(orderGroupId).Notes.Select(n => n.Detail).OrderBy(d => d).ToArray();
		}

		/// <summary>
		/// Hold and release are noted with the new status; a shipment cancelled is noted, and with its only shipment
		/// cancelled the order is cancelled too.
		/// </summary>
		[Fact]
		public void Purchase_order_hold_release_and_shipment_cancel_leave_status_and_notes()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;

				Request("id=" + orderId);
				Assert.True(Run(Handlers + "PurchaseOrderHandlers.HoldPurchaseOrderHandler"));
				Assert.True(OrderStatus.OnHold == repository.Load<IPurchaseOrder>(orderId).OrderStatus, Messages());
				Request("id=" + orderId);
				Assert.True(Run(Handlers + "PurchaseOrderHandlers.ReleaseHoldPurchaseOrderHandler"));
				Assert.Equal(OrderStatus.InProgress, repository.Load<IPurchaseOrder>(orderId).OrderStatus);

				var shipmentId = repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().ShipmentId;
				Request("id=" + orderId);
				Assert.True(Run(Handlers + "PurchaseOrderHandlers.CancelShipmentHandler", "ShipmentId", shipmentId.ToString()));
				var order = repository.Load<IPurchaseOrder>(orderId);
				Assert.Equal(OrderShipmentStatus.Cancelled, order.GetFirstShipment().OrderShipmentStatus);
				Assert.Equal(OrderStatus.Cancelled, order.OrderStatus);
				Assert.Equal(new[] { "Change order status: Cancelled", "Change order status: InProgress", "Change order status: OnHold",
					"Change shipment status: " + shipmentId + ", Cancelled" }, Notes(host, orderId));
			}
		}

		/// <summary>
		/// A paid shipment is released, packed on a new pick list, sent back to release, packed again and completed
		/// with its tracking number, each step noted; its pick list may be deleted only once nothing on it is being
		/// packed; then, and not before, a return may be created for the shipment.
		/// </summary>
		[Fact]
		public void Purchase_order_shipment_is_released_packed_completed_and_returnable()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var customerId = Guid.NewGuid();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, customerId)).OrderGroupId;
				// The security context that the completion's permission check asks, started as the application starts it.
				_ = WithApplicationConfiguration(() => Mediachase.Commerce.Security.SecurityContext.Current.SecurityManagerInstance);
				var order = repository.Load<IPurchaseOrder>(orderId);
				var shipment = order.GetFirstShipment();
				((Shipment)shipment).ShippingMethodName = "Ground";
				// As the checkout leaves a shipment whose stock is still to be assigned.
				shipment.OrderShipmentStatus = OrderShipmentStatus.AwaitingInventory;
				shipment.WarehouseCode = "default";
				foreach (var lineItem in shipment.LineItems)
					lineItem.InventoryTrackingStatus = InventoryTrackingStatus.NotTracked;
				order.GetFirstForm().Payments.Single().Status = PaymentStatus.Processed.ToString();
				repository.Save(order);
				var shipmentId = shipment.ShipmentId.ToString();
				var items = Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString(orderId.ToString(), shipmentId, customerId.ToString()) + ";";
				Func<OrderShipmentStatus> status = () => repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().OrderShipmentStatus;

				Request("id=" + orderId);
				Assert.False(Run(Handlers + "PurchaseOrderHandlers.CreateReturnShipmentHandler", "ShipmentId", shipmentId));
				Assert.False(Run(Handlers + "PurchaseOrderHandlers.CompleteShipmentHandler", "ShipmentId", shipmentId));
				Assert.True(Run(Handlers + "PurchaseOrderHandlers.ReleaseShipmentHandler", "ShipmentId", shipmentId), Messages());
				Assert.True(OrderShipmentStatus.Released == status(), Messages());

				Request("");
				Run(Handlers + "PurchaseOrderHandlers.ShipmentPickPackHandler", "WarehouseCode", "default", "NewPickListName", "Morning", "Items", items);
				Assert.Equal(OrderShipmentStatus.Packing, status());
				Assert.NotNull(repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().PickListId);
				Request("");
				Run(Handlers + "PurchaseOrderHandlers.ShipmentBackToReleaseHandler", "GridId", "lv", "GridSelectedItems", items);
				Assert.Equal(OrderShipmentStatus.Released, status());
				Request("");
				Run(Handlers + "PurchaseOrderHandlers.ShipmentPickPackHandler", "WarehouseCode", "default", "NewPickListName", "Noon", "Items", items);
				// A pick list with a shipment being packed is kept by the pick lists' delete command.
				var pickListId = repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().PickListId.Value;
				Action deletePickList = () => ((ICommand)AssemblyUtil.LoadObject(Handlers + "DeleteSelectedPickListHandler, Mediachase.Commerce.Manager"))
					.Invoke(null, new CommandParameters("cmd", new Dictionary<string, string> { { "GridId", "lv" }, { "GridSelectedItems", pickListId + ";" } }));
				deletePickList();
				Assert.NotNull(PickListManager.GetPickListById(PickListManager.GetDto(), pickListId));

				Request("id=" + orderId);
				Assert.True(Run(Handlers + "PurchaseOrderHandlers.CompleteShipmentHandler", "ShipmentId", shipmentId, "TrackingNumber", "TN-1"));
				Assert.Equal(OrderShipmentStatus.Shipped, status());
				Assert.Equal("TN-1", repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().ShipmentTrackingNumber);
				Request("");
				deletePickList();
				Assert.Null(PickListManager.GetPickListById(PickListManager.GetDto(), pickListId));
				Assert.Equal(new[] { "Released", "Packing", "Released", "Packing", "Shipped" }.Select(s => "Change shipment status: " + shipmentId + ", " + s).OrderBy(s => s),
					Notes(host, orderId));

				Request("id=" + orderId);
				Assert.True(Run(Handlers + "PurchaseOrderHandlers.CreateReturnShipmentHandler", "ShipmentId", shipmentId));
			}
		}

		/// <summary>
		/// An order opened for editing is locked to its editor (who may save, and nobody else may unlock); saving stores
		/// the order being edited, the notes of its changes written first (OrderChangeNoteTests), and keeps it in edit
		/// mode for its editor; another user's lock is lifted by unlock.
		/// </summary>
		[Fact]
		public void Purchase_order_edit_save_and_unlock()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;

				Request("id=" + orderId);
				Assert.True(Run(Handlers + "PurchaseOrderHandlers.SaveChangesHandler"));
				Guid? editor;
				Assert.True(Mediachase.Commerce.Manager.Apps_Code.Order.OrderHelper.IsPurchaseOrderInEditMode(orderId, out editor));
				Assert.False(Run(Handlers + "PurchaseOrderHandlers.UnlockHandler"));

				Mediachase.Commerce.Orders.Managers.OrderGroupLockManager.UnlockOrderGroup(orderId);
				Mediachase.Commerce.Orders.Managers.OrderGroupLockManager.LockOrderGroup(orderId, Guid.NewGuid());
				Request("id=" + orderId);
				Assert.False(Run(Handlers + "PurchaseOrderHandlers.SaveChangesHandler"));
				Assert.True(Run(Handlers + "PurchaseOrderHandlers.UnlockHandler"));
				Assert.False(Mediachase.Commerce.Manager.Apps_Code.Order.OrderHelper.IsPurchaseOrderInEditMode(orderId, out editor));
			}
		}

		/// <summary>
		/// The plan's create command makes a purchase order of its two line items that points back to the plan, which
		/// then blocks converting the plan; without it the conversion is offered (its saved payments cover its total)
		/// and runs the checkout workflow. A cancelled plan is inactive and cannot be cancelled again.
		/// </summary>
		[Fact]
		public void Payment_plan_is_converted_to_a_purchase_order()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var customerId = Guid.NewGuid();
				var planId = repository.SaveAsPaymentPlan(Cart(host, customerId)).OrderGroupId;

				Request("id=" + planId + "&customerid=" + customerId);
				Assert.True(Run(Handlers + "PaymentPlanCreatePurchaseOrderHandler"));
				Assert.Contains("Successfully created purchase order", Messages());
				var made = OrderContext.Current.GetPurchaseOrders(customerId).Single();
				Assert.Equal(planId, made.ParentOrderGroupId);
				Assert.Equal(2, made.GetFirstShipment().LineItems.Count);

				// A purchase order made from the plan blocks its conversion.
				Request("id=" + planId);
				Assert.False(Run(Handlers + "PaymentPlanHandlers.ConvertToPurchaseOrderPaymentPlanHandler"));
				repository.Delete(((IOrderGroup)made).OrderLink);

				// The conversion's checkout workflow reads the catalog, which refuses without a licence.
				Request("id=" + planId);
				Assert.Throws<System.ComponentModel.LicenseException>(() => Run(Handlers + "PaymentPlanHandlers.ConvertToPurchaseOrderPaymentPlanHandler"));

				// The conversion opened the plan for editing; cancelling is offered once the user leaves edit mode.
				Request("id=" + planId);
				Assert.False(Run(Handlers + "PaymentPlanHandlers.CancelPaymentPlanHandler"));
				Assert.True(Run(Handlers + "PaymentPlanHandlers.CancelEditModeHandler"));

				// Cancelling ends the plan after the cycle it is in, noted with its new status.
				Request("id=" + planId);
				Assert.True(Run(Handlers + "PaymentPlanHandlers.CancelPaymentPlanHandler"));
				var plan = repository.Load<IPaymentPlan>(planId);
				Assert.False(plan.IsActive);
				Assert.Equal(1, plan.MaxCyclesCount);
				Assert.Contains(plan.Notes, n => n.Detail == "Change order status: " + ((PaymentPlan)plan).Status);
				Request("id=" + planId);
				Assert.False(Run(Handlers + "PaymentPlanHandlers.CancelPaymentPlanHandler"));
			}
		}
	
		/// <summary>
		/// A cart becomes a purchase order or a payment plan through the cart validation workflow, which reads the
		/// catalog: without a licence the catalog refuses, the handler reports it, and the cart stays.
		/// </summary>
		[Fact]
		public void Cart_to_purchase_order_runs_into_the_catalog_licence_check()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var customerId = Guid.NewGuid();
				var cart = Cart(host, customerId);

				Request("id=" + cart.OrderLink.OrderGroupId + "&customerid=" + customerId);
				Assert.True(Run("Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers.CartCreatePurchaseOrderHandler"));
				Assert.Contains("Failed to create Purchase Order. Error: No valid licence", Messages());
				Assert.NotNull(repository.Load<ICart>(cart.OrderLink.OrderGroupId));
				Assert.Empty(OrderContext.Current.GetPurchaseOrders(customerId));

				Request("id=" + cart.OrderLink.OrderGroupId + "&customerid=" + customerId);
				Assert.True(Run("Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers.CartCreatePaymentPlanHandler"));
				Assert.Contains("No valid licence", Messages());
				Assert.Empty(repository.Load<IPaymentPlan>(customerId, null));
			}
		}
	}
}
