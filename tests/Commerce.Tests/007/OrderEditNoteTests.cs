using System;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Manager.Apps.Order.Modules;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Orders;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The system notes the purchase order's save command writes for the changes made in the order dialogs, on an
	/// order of two line items in the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderEditNoteTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.";

		/// <summary>The request of the line-item dialog of the order's shipment and line item, in a new session.</summary>
		private static void Open(int orderId, ILineItem lineItem, int shipmentId)
		{
			Request("id=" + orderId + "&LineItemId=" + lineItem.LineItemId + "&ContainerId=" + shipmentId + "&CommandViewName=PurchaseOrder-ObjectView");
		}

		/// <summary>The line-item dialog of the request, saved with the quantity.</summary>
		private static void EditQuantity(string quantity)
		{
			var dialog = OrderEditModuleTests.Module<OrderLineItemEdit>(("Quantity", new TextBox { Text = quantity }), ("PlacedPrice", new TextBox { Text = "10.00" }),
				("DiscountAmount", new TextBox { Text = "0" }), ("DiscountDescription", new TextBox()),
				("DiscountAmountType", new DropDownList { Items = { new ListItem("%", "1"), new ListItem("Value", "2") } }),
				("MetaDataTab", new EditTab { MDContext = OrderContext.MetaDataContext, Languages = new[] { "en" } }));
			// The order the dialog loads when it opens.
			typeof(OrderLineItemEdit).GetField("_currentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog,
				typeof(CartBaseUserControl).GetProperty("CurrentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog));
			// (Under the application's configuration, as the commands run: the dialog's save runs the cart workflow.)
			WithApplicationConfiguration(() => { OrderEditModuleTests.Save(dialog); return 0; });
		}

		/// <summary>
		/// A line item's quantity changed twice in the line-item dialog is noted on save once, by the size of the whole
		/// change from the stored quantity; a later edit is measured from the quantity then saved. The other line item
		/// is not noted.
		/// </summary>
		[Fact]
		public void A_quantity_changed_in_the_line_item_dialog_is_noted_by_the_size_of_the_change()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
				var order = repository.Load<IPurchaseOrder>(orderId);
				var shipmentId = order.GetFirstShipment().ShipmentId;
				var shirt = order.GetAllLineItems().Single(l => l.Code == "shirt");

				Open(orderId, shirt, shipmentId);
				EditQuantity("3");
				EditQuantity("5");
				Assert.True(Run(Handlers + "SaveChangesHandler"), Messages());

				var saved = repository.Load<IPurchaseOrder>(orderId);
				Assert.Equal(new[] { 5m, 2m }, saved.GetAllLineItems().OrderBy(l => l.Code == "cap").Select(l => l.Quantity));
				var note = saved.Notes.Single();
				Assert.Equal(OrderNoteTypes.System.ToString(), note.Type);
				Assert.StartsWith("Change line item: 3.00, ", note.Detail);

				Open(orderId, shirt, shipmentId);
				EditQuantity("4");
				Assert.True(Run(Handlers + "SaveChangesHandler"), Messages());
				Assert.Equal(new[] { "Change line item: 1.00, ", "Change line item: 3.00, " },
					repository.Load<IPurchaseOrder>(orderId).Notes.Select(n => n.Detail.Substring(0, 24)).OrderBy(d => d));
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}

		/// <summary>
		/// One of the shirt's two items is moved to a new pickup shipment of its warehouse and the order saved: each
		/// shipment keeps one shirt (the moved one is a new line item, saved as a row of its own), the cap stays, and
		/// the move is noted with the new shipment's number.
		/// </summary>
		[Fact]
		public void A_line_item_moved_to_a_new_shipment_is_saved_in_it()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var warehouse = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
				var opens = DateTime.UtcNow.AddDays(-1);
				host.Get<IInventoryService>().Insert(new[] { "shirt", "cap" }.Select(code =>
					new InventoryRecord(code, warehouse, true, 10, 0, 0, 0, 0, 0, opens, opens.AddDays(-10), opens, 0, 0)));
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
				var order = repository.Load<IPurchaseOrder>(orderId);
				var shipment = order.GetFirstShipment();
				shipment.WarehouseCode = warehouse;
				shipment.OrderShipmentStatus = OrderShipmentStatus.AwaitingInventory;
				repository.Save(order);
				var shipmentId = shipment.ShipmentId.ToString();

				Request("id=" + orderId + "&ContainerId=" + shipmentId + "&LineItemId=" + shipment.LineItems.Single(l => l.Code == "shirt").LineItemId);
				Assert.True(Run(Handlers + "MoveShipmentLineItemHandler", "ContainerId", shipmentId, "NewShipment", "true", "ShippingAddressId", "Billing",
					"ShippingMethodId", Guid.NewGuid().ToString(), "ShippingMethodName", "In Store Pickup", "ShipmentWarehouseCode", warehouse, "Quantity", "1"), Messages());
				Assert.True(Run(Handlers + "SaveChangesHandler"), Messages());

				var saved = repository.Load<IPurchaseOrder>(orderId);
				Assert.Equal(new[] { "cap=2 shirt=1", "shirt=1" }, saved.GetFirstForm().Shipments
					.Select(s => string.Join(" ", s.LineItems.Select(l => l.Code + "=" + l.Quantity.ToString("0")).OrderBy(x => x))).OrderBy(x => x));
				Assert.Contains("Move line item: 1.00, , 2", saved.Notes.Select(n => n.Detail));
			}
		}

		/// <summary>
		/// A shirt of a shipped order is returned through the return line-item dialog, on the new return form the
		/// create-return dialog leaves in the order being edited; saving stores the return and notes the returned
		/// item with the return's number and reason.
		/// </summary>
		[Fact]
		public void A_line_item_returned_in_the_return_line_item_dialog_is_noted_on_save()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
				var order = repository.Load<IPurchaseOrder>(orderId);
				order.GetFirstShipment().OrderShipmentStatus = OrderShipmentStatus.Shipped;
				order.OrderStatus = OrderStatus.Completed;
				repository.Save(order);
				var shipment = order.GetFirstShipment();
				Request("id=" + orderId + "&ShipmentId=" + shipment.ShipmentId);

				// The return form and shipment as the create-return dialog adds them to the order being edited.
				var edited = OrderHelper.GetPurchaseOrderById(orderId);
				OrderHelper.SwitchPurchaseOrderToEditMode(edited, PrincipalInfo.CurrentPrincipal.GetContactId());
				edited = OrderHelper.GetPurchaseOrderById(orderId);
				var factory = host.Get<IPurchaseOrderFactory>();
				var returnForm = factory.CreateReturnOrderForm(edited);
				returnForm.ReturnComment = "#UnsavedReturnForm#";
				((IPurchaseOrder)edited).ReturnForms.Add(returnForm);
				returnForm.Shipments.Add(factory.CreateReturnShipment(edited.GetFirstShipment()));

				var shirt = shipment.LineItems.Single(l => l.Code == "shirt").LineItemId.ToString();
				var dialog = OrderEditModuleTests.Module<ReturnOrderLineItemEdit>(("OriginalLineItems", new DropDownList { Items = { new ListItem("shirt", shirt) { Selected = true } } }),
					("ReturnQuantity", new TextBox { Text = "1" }), ("ReturnReasonList", new DropDownList { Items = { new ListItem("Too small", "1") { Selected = true } } }));
				WithApplicationConfiguration(() => { OrderEditModuleTests.Save(dialog); return 0; });
				Assert.True(Run(Handlers + "SaveChangesHandler"), Messages());

				var saved = repository.Load<IPurchaseOrder>(orderId);
				var returned = saved.ReturnForms.Single();
				Assert.Equal((1m, "Too small"), (returned.GetAllReturnLineItems().Single().ReturnQuantity, returned.GetAllReturnLineItems().Single().ReturnReason));
				// (The note gives the quantity of the line item the return is of, as the note's code names it.)
				Assert.Contains("Return line item: 2.00, , " + returned.RMANumber + ", Too small", saved.Notes.Select(n => n.Detail));
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}
	}
}
