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
	/// <summary>The payment plan's save command, on a plan of two line items in the database stand-in.</summary>
	[Collection("ServiceLocator")]
	public class PaymentPlanSaveTests
	{
		/// <summary>
		/// A line item's quantity changed in the line-item dialog of the plan being edited is stored by the plan's
		/// save, with the note of the change; the other line item stays as it was.
		/// </summary>
		[Fact]
		public void A_payment_plan_edited_in_the_line_item_dialog_is_saved_with_its_change_note()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var repository = host.Get<IOrderRepository>();
				var planId = repository.SaveAsPaymentPlan(Cart(host, Guid.NewGuid())).OrderGroupId;
				var plan = repository.Load<IPaymentPlan>(planId);
				var shirt = plan.GetAllLineItems().Single(l => l.Code == "shirt");

				// The line-item dialog of the plan's shirt, as the plan's view opens it, saved with a new quantity.
				Request("id=" + planId + "&LineItemId=" + shirt.LineItemId + "&ContainerId=" + plan.GetFirstShipment().ShipmentId + "&CommandViewName=PaymentPlan-ObjectView");
				var dialog = OrderEditModuleTests.Module<OrderLineItemEdit>(("Quantity", new TextBox { Text = "5" }), ("PlacedPrice", new TextBox { Text = "10.00" }),
					("DiscountAmount", new TextBox { Text = "0" }), ("DiscountDescription", new TextBox()),
					("DiscountAmountType", new DropDownList { Items = { new ListItem("%", "1"), new ListItem("Value", "2") } }),
					("MetaDataTab", new EditTab { MDContext = OrderContext.MetaDataContext, Languages = new[] { "en" } }));
				typeof(OrderLineItemEdit).GetField("_currentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog,
					typeof(CartBaseUserControl).GetProperty("CurrentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog));
				WithApplicationConfiguration(() => { OrderEditModuleTests.Save(dialog); return 0; });
				Assert.True(Run("Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers.SaveChangesHandler"), Messages());

				var saved = repository.Load<IPaymentPlan>(planId);
				Assert.Equal(new[] { 5m, 2m }, saved.GetAllLineItems().OrderBy(l => l.Code == "cap").Select(l => l.Quantity));
				Assert.StartsWith("Change line item: 3.00, ", saved.Notes.Single(n => n.Type == OrderNoteTypes.System.ToString()).Detail);
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}
	}
}
