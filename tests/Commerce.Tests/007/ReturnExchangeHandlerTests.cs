using System;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The return form commands, run by type name as the command bar runs them (OrderCommandTests), on a return of
	/// both line items of a shipped purchase order in the database stand-in; the return is named by the query
	/// string's ReturnOrderFormId, as the return's view gives it.
	/// </summary>
	[Collection("ServiceLocator")]
	public class ReturnExchangeHandlerTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.";

		/// <summary>A shipped order of two line items with a return of both, saved; gives the return's query string.</summary>
		internal static string ShippedOrderWithReturn(CommerceDatabaseHost host, out int orderId)
		{
			var repository = host.Get<IOrderRepository>();
			orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
			var order = (PurchaseOrder)repository.Load<IPurchaseOrder>(orderId);
			order.GetFirstShipment().OrderShipmentStatus = OrderShipmentStatus.Shipped;
			((IPurchaseOrder)order).OrderStatus = OrderStatus.Completed;
			var returnForm = ReturnExchangeManager.AddNewReturnFormToPurchaseOrder(order);
			foreach (LineItem lineItem in order.GetFirstShipment().LineItems)
				ReturnExchangeManager.AddNewReturnLineItemToReturnForm(returnForm, lineItem, 2, "Damaged");
			repository.Save(order);
			var returnFormId = repository.Load<IPurchaseOrder>(orderId).ReturnForms.Single().OrderFormId;
			return "id=" + orderId + "&ReturnOrderFormId=" + returnFormId;
		}

		private static OrderForm Return(CommerceDatabaseHost host, int orderId)
		{
			return (OrderForm)host.Get<IOrderRepository>().Load<IPurchaseOrder>(orderId).ReturnForms.Single();
		}

		/// <summary>
		/// The returned items are received (noted), the return then waits for completion and gets an exchange order;
		/// cancelling the return cancels its exchange order too.
		/// </summary>
		[Fact]
		public void Return_is_received_exchanged_and_cancelled()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				int orderId;
				var query = ShippedOrderWithReturn(host, out orderId);
				var returnFormId = Return(host, orderId).OrderFormId;

				Request(query);
				Assert.False(Run(Handlers + "CompleteReturnFormHandler"));
				Request(query);
				Assert.True(Run(Handlers + "AcknowledgeReceiptItemsReturnFormHandler"), Messages());
				Assert.Equal(ReturnFormStatus.AwaitingCompletion.ToString(), Return(host, orderId).Status);
				Assert.Contains(host.Get<IOrderRepository>().Load<IPurchaseOrder>(orderId).Notes,
					n => n.Detail == "Change return status: " + returnFormId + ", AwaitingCompletion");
				Request(query);
				Assert.False(Run(Handlers + "AcknowledgeReceiptItemsReturnFormHandler"));
				Assert.True(Run(Handlers + "CompleteReturnFormHandler"));

				Request(query);
				Assert.False(Run(Handlers + "ViewExchangeOrderReturnFormHandler"));
				Assert.True(Run(Handlers + "CreateExchangeOrderReturnFormHandler"), Messages());
				Request(query);
				var exchange = ReturnExchangeManager.GetExchangeOrderForReturnForm(Return(host, orderId));
				Assert.Equal((orderId, OrderStatus.AwaitingExchange.ToString()), (exchange.ParentOrderGroupId, exchange.Status));
				Assert.True(Run(Handlers + "ViewExchangeOrderReturnFormHandler"));
				Assert.False(Run(Handlers + "CreateExchangeOrderReturnFormHandler"));

				Request(query);
				Assert.True(Run(Handlers + "CancelReturnFormHandler"), Messages());
				Assert.Equal(ReturnFormStatus.Canceled.ToString(), Return(host, orderId).Status);
				Assert.Equal(OrderStatus.Cancelled, host.Get<IOrderRepository>().Load<IPurchaseOrder>(exchange.OrderGroupId).OrderStatus);
				Request(query);
				Assert.False(Run(Handlers + "CancelReturnFormHandler"));
			}
		}

		/// <summary>
		/// A line is deleted from a return still awaiting its items, in the order being edited; its original line
		/// may then be returned again, which it could not be while both were on the return.
		/// </summary>
		[Fact]
		public void Return_line_is_deleted_and_may_be_returned_again()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				int orderId;
				var query = ShippedOrderWithReturn(host, out orderId);
				var returnLine = Return(host, orderId).LineItems.Cast<LineItem>().Single(l => l.Code == "cap");

				Request(query);
				Assert.False(Run("Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.ReturnFormHandlers.CreateReturnLineItemHandler"));
				Assert.True(Run(Handlers + "DeleteReturnLineItemHandler", "GridId", "lv", "GridSelectedItems", returnLine.LineItemId + ";"), Messages());

				var edited = (OrderForm)((IPurchaseOrder)OrderHelper.GetPurchaseOrderById(orderId)).ReturnForms.Single();
				Assert.Equal(new[] { "shirt" }, edited.GetAllLineItems().Select(l => l.Code));
				Guid? editor;
				Assert.True(OrderHelper.IsPurchaseOrderInEditMode(orderId, out editor));
				Assert.True(Run("Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.ReturnFormHandlers.CreateReturnLineItemHandler"));
			}
		}
	}
}
