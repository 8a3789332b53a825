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
	/// The payment plan's commands, run by type name as the command bar runs them (OrderCommandTests), on a plan of
	/// two line items in the database stand-in, and the link of each order in the plan's list of orders.
	/// </summary>
	[Collection("ServiceLocator")]
	public class PaymentPlanHandlerTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers.";

		/// <summary>
		/// The plan's shipment method is changed and its pending payment deleted in the plan being edited, which the
		/// user holds; once another user holds the plan the editing commands are refused and unlock lifts the lock.
		/// </summary>
		[Fact]
		public void Payment_plan_is_edited_and_another_users_lock_lifted()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var planId = host.Get<IOrderRepository>().SaveAsPaymentPlan(Cart(host, Guid.NewGuid())).OrderGroupId;
				var plan = host.Get<IOrderRepository>().Load<IPaymentPlan>(planId);
				var shipmentId = plan.GetFirstShipment().ShipmentId.ToString();
				var paymentId = plan.GetFirstForm().Payments.Single().PaymentId.ToString();
				var methodId = Guid.NewGuid();

				Request("id=" + planId);
				Assert.False(Run(Handlers + "UnlockHandler"));
				Assert.True(Run(Handlers + "EditShipmentMethodHandler", "ShipmentId", shipmentId, "ShippingMethodId", methodId.ToString()), Messages());
				Assert.True(Run(Handlers + "DeleteSelectedPaymentHandler", "PaymentId", paymentId, "GridId", "lv", "GridSelectedItems", paymentId + ";"), Messages());
				var edited = (PaymentPlan)OrderHelper.GetPaymentPlanById(planId);
				Assert.Equal(methodId, edited.GetFirstShipment().ShippingMethodId);
				Assert.Equal(Mediachase.MetaDataPlus.MetaObjectState.Deleted, edited.OrderForms[0].Payments[0].ObjectState);
				Assert.False(Run(Handlers + "UnlockHandler"));

				OrderGroupLockManager.UnlockOrderGroup(planId);
				OrderGroupLockManager.LockOrderGroup(planId, Guid.NewGuid());
				Request("id=" + planId);
				Assert.False(Run(Handlers + "EditShipmentMethodHandler", "ShipmentId", shipmentId));
				Assert.True(Run(Handlers + "UnlockHandler"));
				Guid? editor;
				Assert.False(OrderHelper.IsPaymentPlanInEditMode(planId, out editor));
			}
		}

		/// <summary>
		/// A purchase order in the plan's list of orders shows its tracking number as its link, with permissions not checked.
		/// </summary>
		[Fact]
		public void A_plans_order_is_listed_by_its_tracking_number_when_permissions_are_not_checked()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var orderId = host.Get<IOrderRepository>().SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
				var order = (PurchaseOrder)host.Get<IOrderRepository>().Load<IPurchaseOrder>(orderId);
				Assert.False(Mediachase.Commerce.Security.SecurityContext.Current.IsPermissionCheckEnable);

				var link = new Mediachase.Commerce.Manager.Apps.Order.GridTemplates.OrderLinkFromPaymentPlan { DataItem = order };
				var hyperLink = new System.Web.UI.WebControls.HyperLink();
				link.GetType().GetField("HyperLink1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(link, hyperLink);
				link.GetType().GetMethod("Page_Load", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(link, new object[] { link, EventArgs.Empty });
				Assert.False(String.IsNullOrEmpty(order.TrackingNumber));
				Assert.Equal(order.TrackingNumber, hyperLink.Text);
				Assert.True(hyperLink.Enabled);
			}
		}
	}
}
