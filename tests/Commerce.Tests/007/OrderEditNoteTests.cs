using System;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using EPiServer.Security;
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
			OrderEditModuleTests.Save(dialog);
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
	}
}
