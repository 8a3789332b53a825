using System;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Controls;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The purchase order's cancel and pickup commands and the commands that edit its contents, run by type name as
	/// the command bar runs them (OrderCommandTests), on an order of two line items in the database stand-in. An
	/// edit opens the order for editing: the changed order is the one kept in the user's session.
	/// </summary>
	[Collection("ServiceLocator")]
	public class PurchaseOrderEditHandlerTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.";

		private static string[] Notes(IOrderGroup order)
		{
			return order.Notes.Select(n => n.Detail).OrderBy(d => d).ToArray();
		}

		[Fact]
		public void Purchase_order_is_cancelled_and_noted()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;

				Request("id=" + orderId);
				Assert.True(Run(Handlers + "CancelPurchaseOrderHandler"), Messages());
				var order = repository.Load<IPurchaseOrder>(orderId);
				Assert.Equal(OrderStatus.Cancelled, order.OrderStatus);
				Assert.Equal(new[] { "Change order status: Cancelled" }, Notes(order));
			}
		}

		/// <summary>
		/// A shipment to be picked up in store is offered for pickup once the order is paid, and picking it up ships it.
		/// </summary>
		[Fact]
		public void Pickup_shipment_is_shipped_once_the_order_is_paid()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
				var order = repository.Load<IPurchaseOrder>(orderId);
				var shipment = order.GetFirstShipment();
				((Shipment)shipment).ShippingMethodName = "In Store Pickup";
				shipment.OrderShipmentStatus = OrderShipmentStatus.InventoryAssigned;
				repository.Save(order);
				var shipmentId = shipment.ShipmentId.ToString();

				Request("id=" + orderId);
				Assert.False(Run(Handlers + "PickupOrderHandler", "ShipmentId", shipmentId));
				order = repository.Load<IPurchaseOrder>(orderId);
				order.GetFirstForm().Payments.Single().Status = PaymentStatus.Processed.ToString();
				repository.Save(order);
				Request("id=" + orderId);
				Assert.True(Run(Handlers + "PickupOrderHandler", "ShipmentId", shipmentId), Messages());

				order = repository.Load<IPurchaseOrder>(orderId);
				Assert.Equal(OrderShipmentStatus.Shipped, order.GetFirstShipment().OrderShipmentStatus);
				Assert.Equal(OrderStatus.Completed, order.OrderStatus);
				Assert.Equal(new[] { "Change shipment status: " + shipmentId + ", Shipped" }, Notes(order));
			}
		}

		/// <summary>
		/// A line item is deleted from its shipment in the order being edited; the order is validated again by the
		/// cart validation workflow, which reads the catalog and so stops at its licence check, as does the edit of a
		/// line item, which asks the catalog for the item's entry first.
		/// </summary>
		[Fact]
		public void Line_item_is_deleted_from_its_shipment_and_edited_up_to_the_catalog_licence_check()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
				var order = repository.Load<IPurchaseOrder>(orderId);
				var shipment = order.GetFirstShipment();
				// As the checkout leaves a shipment whose stock is still to be assigned.
				shipment.OrderShipmentStatus = OrderShipmentStatus.AwaitingInventory;
				repository.Save(order);
				var cap = shipment.LineItems.Single(l => l.Code == "cap");

				Request("id=" + orderId);
				Assert.Throws<System.ComponentModel.LicenseException>(() => Run(Handlers + "DeleteLineItemFromShipmentHandler",
					"GridId", "lv", "GridSelectedItems", CalretecListView.MakePrimaryKeyIdString(cap.LineItemId.ToString(), shipment.ShipmentId.ToString()) + ";"));
				Assert.Equal(new[] { "shirt" }, OrderHelper.GetPurchaseOrderById(orderId).GetFirstShipment().LineItems.Select(l => l.Code));
				var shirt = OrderHelper.GetPurchaseOrderById(orderId).GetFirstShipment().LineItems.Single();
				Assert.Throws<System.ComponentModel.LicenseException>(() => Run(Handlers + "EditShipmentLineItemHandler",
					"ShipmentId", shipment.ShipmentId.ToString(), "LineItemId", shirt.LineItemId.ToString(), "Quantity", "1"));
			}
		}

		/// <summary>
		/// The shipment is sent to another of the order's addresses and by another method, charged that method's rate, a
		/// payment still pending is deleted and an address no longer used is deleted, all in the order being edited.
		/// </summary>
		[Fact]
		public void Shipment_address_method_payment_and_address_are_edited()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var cart = Cart(host, Guid.NewGuid());
				// The shipment goes by a courier at 7.50 and is changed to an express at 12.25, both of the generic gateway.
				Guid optionId = Guid.NewGuid(), courier = Guid.NewGuid(), methodId = Guid.NewGuid();
				var methods = new Mediachase.Commerce.Orders.Dto.ShippingMethodDto();
				methods.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
				methods.ShippingMethod.Rows.Add(courier, optionId, "en", "Courier" + courier.ToString("N"), "Courier", 7.5m, "USD", true, false, 0);
				methods.ShippingMethod.Rows.Add(methodId, optionId, "en", "Express" + methodId.ToString("N"), "Express", 12.25m, "USD", true, false, 0);
				Mediachase.Commerce.Orders.Managers.ShippingManager.SaveShipping(methods);
				cart.GetFirstShipment().ShippingMethodId = courier;
				var office = host.Get<IOrderGroupFactory>().CreateOrderAddress(cart);
				office.Id = "Office";
				office.City = "Bergen";
				cart.GetFirstShipment().ShippingAddress = office;
				var orderId = repository.SaveAsPurchaseOrder(cart).OrderGroupId;
				var order = (PurchaseOrder)repository.Load<IPurchaseOrder>(orderId);
				var shipmentId = order.GetFirstShipment().ShipmentId.ToString();
				var payment = order.GetFirstForm().Payments.Single();
				payment.Status = PaymentStatus.Pending.ToString();
				repository.Save(order);
				// The warehouse the shipment's line items are then served from.
				var code = "W" + Guid.NewGuid().ToString("N").Substring(0, 9);
				host.Get<Mediachase.Commerce.Inventory.IWarehouseRepository>().Save(new Mediachase.Commerce.Inventory.Warehouse { Code = code, Name = code, IsActive = true, IsPrimary = true, IsFulfillmentCenter = true,
					ContactInformation = new Mediachase.Commerce.Inventory.WarehouseContactInformation() });

				Request("id=" + orderId);
				Assert.True(Run(Handlers + "EditShipmentAddressHandler", "ShipmentId", shipmentId, "AddressName", "Billing"), Messages());
				Assert.True(Run(Handlers + "EditShipmentMethodHandler", "ShipmentId", shipmentId, "ShippingMethodId", methodId.ToString()), Messages());
				Assert.True(Run(Handlers + "DeleteSelectedPaymentHandler", "PaymentId", payment.PaymentId.ToString(), "GridId", "lv", "GridSelectedItems", payment.PaymentId + ";"), Messages());
				var officeId = OrderHelper.GetPurchaseOrderById(orderId).OrderAddresses.Single(a => a.Name == "Office").OrderGroupAddressId;
				Assert.True(Run(Handlers + "DeleteSelectedAddressHandler", "GridId", "lv", "GridSelectedItems", officeId + ";"), Messages());

				var edited = OrderHelper.GetPurchaseOrderById(orderId);
				var shipment = edited.GetFirstShipment();
				Assert.Equal(("Billing", methodId), (shipment.ShippingAddress.Id, shipment.ShippingMethodId));
				Assert.Equal((12.25m, 12.25m, 52.25m), (((Shipment)shipment).ShippingSubTotal, edited.ShippingTotal, edited.Total));
				Assert.NotEmpty(shipment.WarehouseCode);
				Assert.Empty(edited.GetFirstForm().Payments);
				Assert.Equal(new[] { "Billing" }, edited.OrderAddresses.Where(a => a.ObjectState != Mediachase.MetaDataPlus.MetaObjectState.Deleted).Select(a => a.Name));
			}
		}

		/// <summary>A user's own note is deleted from the order being edited; a system note is kept.</summary>
		[Fact]
		public void Own_note_is_deleted_and_a_system_note_kept()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId);
				var system = order.CreateOrderNote();
				(system.Type, system.Title, system.Detail, system.Created) = ("System", "Placed", "Placed", DateTime.UtcNow);
				order.Notes.Add(system);
				repository.Save(order);
				var orderId = order.OrderLink.OrderGroupId;

				Request("id=" + orderId);
				Assert.True(Run(Handlers + "AddNoteHandler", "OrderNoteTitle", "Call", "OrderNoteDetail", "Call back", "OrderNoteType", "Custom"));
				var notes = ((IOrderGroup)OrderHelper.GetPurchaseOrderById(orderId)).Notes;
				Assert.False(Run(Handlers + "OrderNoteDeleteHandler", "OrderNoteId", notes.Single(n => n.Type == "System").OrderNoteId.ToString()));
				Assert.True(Run(Handlers + "OrderNoteDeleteHandler", "OrderNoteId", notes.Single(n => n.Type == "Custom").OrderNoteId.ToString()));
				Assert.Equal(new[] { "Placed" }, Notes(OrderHelper.GetPurchaseOrderById(orderId)));
			}
		}
	}
}
