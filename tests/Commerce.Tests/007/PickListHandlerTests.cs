using System;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Manager.Apps.Order.Modules;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Controls;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The pick lists of the shipment lists: released shipments of two orders (two line items each) packed onto one
	/// pick list, then completed together through the packing list's complete command and the dialog it opens, on
	/// the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class PickListHandlerTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.";

		/// <summary>The list view's templates, as the dialog's markup declares them.</summary>
		private class Template : ITemplate
		{
			private readonly Action<Control> _build;
			public Template(Action<Control> build) { _build = build; }
			public void InstantiateIn(Control container) { _build(container); }
		}

		internal static IPurchaseOrder ReleasedOrder(CommerceDatabaseHost host, string warehouse)
		{
			var repository = host.Get<IOrderRepository>();
			var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId);
			var shipment = order.GetFirstShipment();
			((Shipment)shipment).ShippingMethodName = "Ground";
			shipment.WarehouseCode = warehouse;
			shipment.OrderShipmentStatus = OrderShipmentStatus.Released;
			order.GetFirstForm().Payments.Single().Status = PaymentStatus.Processed.ToString();
			repository.Save(order);
			return order;
		}

		[Fact]
		public void Shipments_are_added_to_one_pick_list_and_completed_together()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				// The security context that the complete command's permission check asks, started as the application starts it.
				HttpContext.Current = null;
				_ = WithApplicationConfiguration(() => Mediachase.Commerce.Security.SecurityContext.Current.SecurityManagerInstance);
				var warehouse = "P" + Guid.NewGuid().ToString("N").Substring(0, 9);
				var orders = new[] { ReleasedOrder(host, warehouse), ReleasedOrder(host, warehouse) };
				Func<IPurchaseOrder, string> key = o => CalretecListView.MakePrimaryKeyIdString(o.OrderLink.OrderGroupId.ToString(), o.GetFirstShipment().ShipmentId.ToString(), o.CustomerId.ToString());
				Func<IPurchaseOrder, IShipment> saved = o => repository.Load<IPurchaseOrder>(o.OrderLink.OrderGroupId).GetFirstShipment();

				Request("");
				Run(Handlers + "ShipmentPickPackHandler", "WarehouseCode", warehouse, "NewPickListName", "Morning", "Items", key(orders[0]));
				var pickListId = saved(orders[0]).PickListId.Value;
				Request("");
				Run(Handlers + "ShipmentPickPackHandler", "WarehouseCode", warehouse, "TargetPickListId", pickListId.ToString(), "Items", key(orders[1]));
				Assert.All(orders, o => Assert.Equal((OrderShipmentStatus.Packing, (int?)pickListId), (saved(o).OrderShipmentStatus, saved(o).PickListId)));

				// The packing list's complete command opens the dialog for the checked shipments (the orders, shipments
				// and customers joined by ':'; the command's view configuration hands them on to the dialog).
				Request("");
				Assert.True(Run("Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.PurchaseOrderHandlers.ShipmentPickListCompleteHandler",
					"GridId", "lv", "GridSelectedItems", key(orders[0]) + ";" + key(orders[1]) + ";"));
				Assert.Contains("cmdCompleteAny", Messages());
				var ids = string.Join(":", orders.Select(o => o.OrderLink.OrderGroupId));
				var shipmentIds = string.Join(":", orders.Select(o => o.GetFirstShipment().ShipmentId));

				// The dialog lists both packed shipments; each is completed with the tracking number the user enters.
				Request("OrderGroupId=" + ids + "&ShipmentId=" + shipmentIds);
				var dialog = new ShipmentCompleteAny();
				var list = new ListView
				{
					LayoutTemplate = new Template(c => c.Controls.Add(new PlaceHolder { ID = "itemPlaceholder" })),
					ItemTemplate = new Template(c =>
					{
						var label = new Label { ID = "ShipmentNoLabel" };
						label.DataBinding += (s, e) => label.Text = DataBinder.Eval(((ListViewDataItem)label.NamingContainer).DataItem, "ShipmentId").ToString();
						c.Controls.Add(label);
						c.Controls.Add(new TextBox { ID = "TrackingNumber" });
					})
				};
				typeof(ShipmentCompleteAny).GetField("Shipments", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, list);
				dialog.Controls.Add(list);
				var page = (Page)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Page));
				foreach (var field in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
					if (field.FieldType == typeof(HttpContext) || field.FieldType == typeof(HttpRequest))
						field.SetValue(page, field.FieldType == typeof(HttpContext) ? HttpContext.Current : HttpContext.Current.Request);
				typeof(Page).GetField("scriptManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page,
					Activator.CreateInstance(typeof(ClientScriptManager), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { page }, null));
				dialog.Page = page;
				typeof(ShipmentCompleteAny).GetMethod("Page_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
				Assert.Equal(2, list.Items.Count);
				foreach (var item in list.Items)
					((TextBox)item.FindControl("TrackingNumber")).Text = "TN-" + ((Label)item.FindControl("ShipmentNoLabel")).Text;
				dialog.btnSave_ServerClick(null, EventArgs.Empty);

				foreach (var order in orders)
				{
					var shipment = saved(order);
					Assert.Equal((OrderShipmentStatus.Shipped, "TN-" + shipment.ShipmentId), (shipment.OrderShipmentStatus, shipment.ShipmentTrackingNumber));
					Assert.Contains(repository.Load<IPurchaseOrder>(order.OrderLink.OrderGroupId).Notes, n => n.Detail == "Change shipment status: " + shipment.ShipmentId + ", Shipped");
				}
			}
		}
	}
}
