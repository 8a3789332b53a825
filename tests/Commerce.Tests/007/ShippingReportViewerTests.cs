using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Manager.Apps.Reporting;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The pick list that the shipping report viewer prints for the shipments named in its request, read from the
	/// purchase orders on the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class ShippingReportViewerTests
	{
		private static PurchaseOrder CreatePurchaseOrder(CommerceDatabaseHost host, string customerName, params string[] codes)
		{
			var repository = host.Get<IOrderRepository>();
			var factory = host.Get<IOrderGroupFactory>();
			var cart = repository.Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
			var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
			if (!cart.Forms.Contains(form))
				cart.Forms.Add(form);
			var shipment = factory.CreateShipment(cart);
			cart.AddShipment(form, shipment);
			foreach (var code in codes)
			{
				var lineItem = factory.CreateLineItem(code, cart);
				lineItem.Quantity = 2;
				lineItem.PlacedPrice = 10m;
				cart.AddLineItem(shipment, lineItem);
			}
			((Cart)cart).CustomerName = customerName;
			repository.Save(cart);
			return OrderContext.Current.Get<PurchaseOrder>(repository.SaveAsPurchaseOrder(cart).OrderGroupId);
		}

		[Fact]
		public void Each_line_item_of_each_named_shipment_is_a_row_of_the_pick_list()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				PurchaseOrder first = CreatePurchaseOrder(host, "Ann", "shirt", "cap");
				PurchaseOrder second = CreatePurchaseOrder(host, "Bob", "socks");
				string ids = String.Join(";", new[] { first, second }.Select(po => po.OrderGroupId + "::" + po.OrderForms[0].Shipments[0].ShipmentId + "::" + po.CustomerId)) + ";";
				HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Reporting/ShippingReport.aspx", "Ids=" + HttpUtility.UrlEncode(ids)), new HttpResponse(new StringWriter()));
				try
				{
					var viewer = new ShippingReportViewer();
					// The page that hosts the viewer; built without its constructor, which reads the web configuration.
					var page = (System.Web.UI.Page)FormatterServices.GetUninitializedObject(typeof(System.Web.UI.Page));
					typeof(System.Web.UI.Page).GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, HttpContext.Current);
					typeof(System.Web.UI.Page).GetField("_request", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, HttpContext.Current.Request);
					viewer.Page = page;

					var data = (DataSet)typeof(ShippingReportViewer).GetMethod("GetDataSource", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewer, null);

					var rows = data.Tables["Shipments"].Rows.Cast<DataRow>().Select(r => r["CustomerName"] + "|" + r["CatalogEntryId"] + "|" + Convert.ToDecimal(r["Quantity"]).ToString("0") + "|" + Convert.ToDecimal(r["PlacedPrice"]).ToString("0")).ToArray();
					Assert.Equal(new[] { "Ann|shirt|2|10", "Ann|cap|2|10", "Bob|socks|2|10" }, rows);
					Assert.All(data.Tables["Shipments"].Rows.Cast<DataRow>(), r => Assert.False(String.IsNullOrEmpty((string)r["OrderTrackingNumber"])));
				}
				finally
				{
					HttpContext.Current = null;
				}
			}
		}
	}
}
