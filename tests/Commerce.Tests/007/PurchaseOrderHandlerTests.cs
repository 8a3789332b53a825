using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's purchase-order command handlers, created by type name and invoked as 008's command
	/// handling does it, on a purchase order of two line items saved in the database stand-in; the order's id
	/// comes from the query string, as the order view gives it.
	/// </summary>
	[Collection("ServiceLocator")]
	public class PurchaseOrderHandlerTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.";

		private static void Request(string query)
		{
			try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", query), new HttpResponse(new StringWriter()));
		}

		private static OrderReference CreatePurchaseOrder(CommerceDatabaseHost host)
		{
			var repository = host.Get<IOrderRepository>();
			var factory = host.Get<IOrderGroupFactory>();
			var cart = repository.Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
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
			repository.Save(cart);
			return repository.SaveAsPurchaseOrder(cart);
		}

		private static bool Run(string handlerName, bool invoke = true)
		{
			var handler = AssemblyUtil.LoadObject(Handlers + handlerName + ", Mediachase.Commerce.Manager");
			var parameters = new CommandParameters("cmd", new Dictionary<string, string>());
			var enabled = ((ICommandEnableHandler)handler).IsEnable(null, parameters);
			if (enabled && invoke)
				((ICommand)handler).Invoke(null, parameters);
			return enabled;
		}

		/// <summary>
		/// The handlers' own checks, each asked as the command bar asks it, follow the order through hold, release
		/// and cancel. The changes are made by the processor the handlers call: their notes are read from the web
		/// application's global resources, which only a hosted web application serves.
		/// </summary>
		[Fact]
		public void Hold_release_and_cancel_are_offered_as_the_order_status_allows()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var orderLink = CreatePurchaseOrder(host);
				var repository = host.Get<IOrderRepository>();
				var processor = host.Get<IPurchaseOrderProcessor>();
				Request("id=" + orderLink.OrderGroupId);

				Assert.True(Run("HoldPurchaseOrderHandler", false));
				Assert.False(Run("ReleaseHoldPurchaseOrderHandler", false));
				Assert.True(Run("CancelPurchaseOrderHandler", false));

				var order = repository.Load<IPurchaseOrder>(orderLink.OrderGroupId);
				processor.HoldOrder(order);
				repository.Save(order);
				order = repository.Load<IPurchaseOrder>(orderLink.OrderGroupId);
				Assert.Equal(OrderStatus.OnHold, order.OrderStatus);
				Assert.Equal(OrderShipmentStatus.OnHold, order.GetFirstShipment().OrderShipmentStatus);
				Assert.Equal(2, order.GetFirstShipment().LineItems.Count);

				Request("id=" + orderLink.OrderGroupId);
				Assert.False(Run("HoldPurchaseOrderHandler", false));
				Assert.True(Run("ReleaseHoldPurchaseOrderHandler", false));

				processor.CancelOrder(order);
				repository.Save(order);
				Request("id=" + orderLink.OrderGroupId);
				Assert.Equal(OrderStatus.Cancelled, repository.Load<IPurchaseOrder>(orderLink.OrderGroupId).OrderStatus);
				Assert.False(Run("CancelPurchaseOrderHandler", false));
				Assert.False(Run("HoldPurchaseOrderHandler", false));
				Assert.False(Run("ReleaseHoldPurchaseOrderHandler", false));
			}
		}
	}
}
