using System;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The save command of a purchase order being edited stores the order kept in the user's session, with the system
	/// notes of its changes written first; on an order of two line items in the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderChangeNoteTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.";

		/// <summary>
		/// A pending payment is deleted through its command and a new one added to the order being edited (as the
		/// payment dialog adds it); the edit of a line item's quantity asks the catalog for its entry first and so stops
		/// at the catalog licence check. Saving stores the payments and the note of the added payment.
		/// </summary>
		[Fact]
		public void Saving_the_edited_order_stores_its_changes_and_their_notes()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
				var order = repository.Load<IPurchaseOrder>(orderId);
				var pending = order.GetFirstForm().Payments.Single();
				pending.Status = PaymentStatus.Pending.ToString();
				var shipment = order.GetFirstShipment();
				// As the checkout leaves a shipment whose stock is still to be assigned: its line items may be edited.
				shipment.OrderShipmentStatus = OrderShipmentStatus.AwaitingInventory;
				repository.Save(order);
				var shirt = shipment.LineItems.Single(l => l.Code == "shirt");

				Request("id=" + orderId);
				Assert.True(Run(Handlers + "DeleteSelectedPaymentHandler", "PaymentId", pending.PaymentId.ToString(), "GridId", "lv", "GridSelectedItems", pending.PaymentId + ";"), Messages());
				Assert.Throws<System.ComponentModel.LicenseException>(() => Run(Handlers + "EditShipmentLineItemHandler",
					"ShipmentId", shipment.ShipmentId.ToString(), "LineItemId", shirt.LineItemId.ToString(), "Quantity", "1"));
				IOrderGroup edited = OrderHelper.GetPurchaseOrderById(orderId);
				var added = host.Get<IOrderGroupFactory>().CreatePayment(edited);
				added.Amount = 15m;
				added.PaymentMethodName = "Cash";
				added.PaymentMethodId = pending.PaymentMethodId;
				added.Status = PaymentStatus.Pending.ToString();
				edited.AddPayment(edited.GetFirstForm(), added);
				Assert.Empty(repository.Load<IPurchaseOrder>(orderId).Notes);

				// (The same request and session: the order being edited is the one the session keeps.)
				Assert.True(Run(Handlers + "SaveChangesHandler"), Messages());

				var saved = repository.Load<IPurchaseOrder>(orderId);
				Assert.Equal(15m, saved.GetFirstForm().Payments.Single().Amount);
				Assert.Equal(new[] { 2m, 2m }, saved.GetAllLineItems().Select(l => l.Quantity));
				var note = saved.Notes.Single();
				Assert.Equal(OrderNoteTypes.System.ToString(), note.Type);
				Assert.StartsWith("Add new payment: ", note.Detail);
				Assert.Contains("15", note.Detail);
			}
		}

		/// <summary>Saving an order another user is editing is not offered, and leaves it as stored.</summary>
		[Fact]
		public void Save_is_not_offered_while_another_user_edits_the_order()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
				Mediachase.Commerce.Orders.Managers.OrderGroupLockManager.LockOrderGroup(orderId, Guid.NewGuid());

				Request("id=" + orderId);
				Assert.False(Run(Handlers + "SaveChangesHandler"));
				Assert.Empty(repository.Load<IPurchaseOrder>(orderId).Notes);
				Mediachase.Commerce.Orders.Managers.OrderGroupLockManager.UnlockOrderGroup(orderId);
			}
		}
	}
}
