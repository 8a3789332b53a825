using System;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// A line item of a purchase order is moved to the order's other shipment by the move command, run by type name
	/// as the command bar runs it (OrderCommandTests), on an order of two shipments and two line items in the
	/// database stand-in, whose warehouse stocks both items.
	/// </summary>
	[Collection("ServiceLocator")]
	public class LineItemMoveTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.";

		internal static InventoryRecord Stock(string code, string warehouse)
		{
			var opens = DateTime.UtcNow.AddDays(-1);
			return new InventoryRecord(code, warehouse, true, 10, 0, 0, 0, 0, 0, opens, opens.AddDays(-10), opens, 0, 0);
		}

		/// <summary>
		/// Saves a purchase order of the cart of <see cref="OrderCommandTests.Cart"/> whose cap goes to a second shipment
		/// of the same address, both shipments of the warehouse and in the status given, and answers its id.
		/// </summary>
		internal static int OrderOfTwoShipments(CommerceDatabaseHost host, string warehouse, OrderShipmentStatus status)
		{
			var repository = host.Get<IOrderRepository>();
			var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
			var order = repository.Load<IPurchaseOrder>(orderId);
			var form = (OrderForm)order.GetFirstForm();
			var first = (Shipment)order.GetFirstShipment();
			var second = (Shipment)host.Get<IOrderGroupFactory>().CreateShipment(order);
			form.Shipments.Add(second);
			second.ShippingAddressId = first.ShippingAddressId;
			var capIndex = form.LineItems.IndexOf(form.LineItems.Cast<LineItem>().Single(l => l.Code == "cap"));
			first.RemoveLineItemIndex(capIndex);
			second.AddLineItemIndex(capIndex, 2);
			foreach (var shipment in new[] { first, second })
			{
				shipment.WarehouseCode = warehouse;
				((IShipment)shipment).OrderShipmentStatus = status;
			}
			repository.Save(order);
			return orderId;
		}

		/// <summary>
		/// The shirt leaves the first shipment for the second; the stock each shipment held is released and
		/// requested again for its new lines, and the move is noted for each line of the second shipment.
		/// </summary>
		[Fact]
		public void Line_item_is_moved_to_the_other_shipment_and_noted()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var warehouse = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
				host.Get<IInventoryService>().Insert(new[] { Stock("shirt", warehouse), Stock("cap", warehouse) });
				// The cap goes to a second shipment of the same address and warehouse.
				var orderId = OrderOfTwoShipments(host, warehouse, OrderShipmentStatus.AwaitingInventory);
				var order = repository.Load<IPurchaseOrder>(orderId);
				var firstId = order.GetFirstShipment().ShipmentId.ToString();
				var secondId = order.GetFirstForm().Shipments.Last().ShipmentId.ToString();
				var shirtId = order.GetFirstShipment().LineItems.Single().LineItemId.ToString();

				Request("id=" + orderId + "&ContainerId=" + firstId + "&LineItemId=" + shirtId);
				Assert.True(Run(Handlers + "MoveShipmentLineItemHandler", "ContainerId", firstId,
					"NewShipment", "false", "ExistingShipmentId", secondId, "Quantity", "2"), Messages());

				var edited = (IOrderGroup)OrderHelper.GetPurchaseOrderById(orderId);
				var shipments = edited.GetFirstForm().Shipments.ToList();
				Assert.Empty(shipments.Single(s => s.ShipmentId.ToString() == firstId).LineItems);
				Assert.Equal(new[] { "cap", "shirt" }, shipments.Single(s => s.ShipmentId.ToString() == secondId).LineItems.Select(l => l.Code).OrderBy(c => c));
				// The second shipment holds a stock request for each of its lines; the first holds none.
				var inventory = (IShipmentInventory)shipments.Single(s => s.ShipmentId.ToString() == secondId);
				Assert.All(shipments.Single(s => s.ShipmentId.ToString() == secondId).LineItems, l => Assert.Single(inventory.GetOperationKeys(l)));
				Assert.Empty(((IShipmentInventory)shipments.Single(s => s.ShipmentId.ToString() == firstId)).OperationKeys);
				Assert.Equal(2, edited.Notes.Count(n => n.Detail.StartsWith("Move line item: 2.00, ") && n.Detail.EndsWith(", 2")));
			}
		}
	}
}
