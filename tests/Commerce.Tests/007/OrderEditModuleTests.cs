using System;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Order.Modules;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Manager.Core.MetaData.Controls;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The order dialogs that edit an order's contents through the meta-data edit tab (order meta data, payments): the
	/// dialog's save takes the order's edit lock, writes what the user entered into the order kept in the user's
	/// session, and the order saved keeps it; on a purchase order of two line items in the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderEditModuleTests
	{
		private static int CreatePurchaseOrder(CommerceDatabaseHost host)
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
			return repository.SaveAsPurchaseOrder(cart).OrderGroupId;
		}

		/// <summary>The dialog with the controls its markup declares, in a page, as the dialog frame loads it.</summary>
		private static T Module<T>(params (string Field, Control Control)[] controls) where T : UserControl, new()
		{
			var module = new T();
			foreach (var (field, control) in controls.Concat(new (string, Control)[] { ("btnSave", new IMButton()), ("btnCancel", new IMButton()), ("lblErrorInfo", new Label()) }))
			{
				var member = typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (member == null)
					continue;
				control.ID = field;
				member.SetValue(module, control);
				module.Controls.Add(control);
			}
			var page = (Page)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Page));
			foreach (var field in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (field.FieldType == typeof(HttpContext) || field.FieldType == typeof(HttpRequest) || field.FieldType == typeof(HtmlForm))
					field.SetValue(page, field.FieldType == typeof(HttpContext) ? HttpContext.Current : field.FieldType == typeof(HtmlForm) ? new HtmlForm() : (object)HttpContext.Current.Request);
			typeof(Page).GetField("scriptManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page,
				Activator.CreateInstance(typeof(ClientScriptManager), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { page }, null));
			module.Page = page;
			return module;
		}

		/// <summary>The edit tab with a text editor of the meta field, as the tab makes it for the field, holding the text.</summary>
		private static T Tab<T>(MetaField field, string text) where T : EditTab, new()
		{
			var tab = new T { MDContext = OrderContext.MetaDataContext, Languages = new[] { "en" } };
			var editor = new ShortStringControl { ID = field.Name, MetaField = field, LanguageCode = "en" };
			editor.Controls.Add(new TextBox { ID = "MetaValueCtrl", Text = text });
			tab.Controls.Add(editor);
			return tab;
		}

		private static void Save(object dialog)
		{
			dialog.GetType().GetMethod("btnSave_ServerClick", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(dialog, new object[] { null, EventArgs.Empty });
		}

		/// <summary>A text field that the user adds to the order meta class (the order context's, which saves the orders).</summary>
		private static MetaField UserField(MetaClass metaClass, string prefix)
		{
			var field = MetaField.Create(OrderContext.MetaDataContext, "Mediachase.Commerce.Orders.User", prefix + Guid.NewGuid().ToString("N").Substring(0, 8),
				prefix, "", MetaDataType.ShortString, 256, true, false, false, false);
			metaClass.AddField(field);
			return field;
		}

		/// <summary>
		/// The order meta-data dialog writes the text of the order's meta field into the order being edited and takes
		/// the edit lock for the user; the order saved keeps the value. Another user's lock leaves the order unchanged.
		/// </summary>
		[Fact]
		public void Order_meta_data_is_edited_through_the_meta_data_dialog()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var field = UserField(OrderContext.Current.PurchaseOrderMetaClass, "GiftMessage");
				var orderId = CreatePurchaseOrder(host);
				OrderCommandTests.Request("id=" + orderId);

				var dialog = Module<OrderMetaDataEdit>(("MetaDataTab", Tab<EditTab>(field, "Happy birthday")));
				Save(dialog);

				Guid? editor;
				Assert.True(OrderHelper.IsPurchaseOrderInEditMode(orderId, out editor));
				Assert.Equal(PrincipalInfo.CurrentPrincipal.GetContactId(), editor);
				var edited = OrderHelper.GetPurchaseOrderById(orderId);
				Assert.Equal("Happy birthday", edited[field.Name]);
				host.Get<IOrderRepository>().Save(edited);
				Assert.Equal("Happy birthday", OrderContext.Current.Get<PurchaseOrder>(orderId)[field.Name]);

				Mediachase.Commerce.Orders.Managers.OrderGroupLockManager.UnlockOrderGroup(orderId);
				Mediachase.Commerce.Orders.Managers.OrderGroupLockManager.LockOrderGroup(orderId, Guid.NewGuid());
				OrderCommandTests.Request("id=" + orderId);
				Save(Module<OrderMetaDataEdit>(("MetaDataTab", Tab<EditTab>(field, "Changed by another"))));
				Assert.Equal("Happy birthday", OrderHelper.GetPurchaseOrderById(orderId)[field.Name]);
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}

		/// <summary>
		/// The payment dialog adds a payment of the chosen type, method, amount and status, with its meta field from the
		/// meta-data tab, to the order being edited; saved, the order has it beside its two line items, and opened again
		/// by the payment's id the dialog changes its amount, status and meta field.
		/// </summary>
		[Fact]
		public void A_payment_is_added_and_edited_through_the_payment_dialog()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var field = UserField(OrderContext.Current.CreditCardPaymentMetaClass, "Reference");
				var orderId = CreatePurchaseOrder(host);
				var methodId = Guid.NewGuid();
				Func<string, string, string, (string, Control)[]> controls = (amount, status, reference) => new (string, Control)[]
				{
					("PaymentType", new DropDownList { Items = { new ListItem("Credit Card Payment", MetaClass.Load(OrderContext.MetaDataContext, "CreditCardPayment").Id.ToString()) } }),
					("PaymentMethodList", new DropDownList { Items = { new ListItem("Cash", methodId.ToString()) } }),
					("PaymentStatus", new DropDownList { Items = { new ListItem("Pending", "Pending") { Selected = status == "Pending" }, new ListItem("Processed", "Processed") { Selected = status == "Processed" } } }),
					("Name", new TextBox { Text = "Cash at the counter" }),
					("Amount", new TextBox { Text = amount }),
					("MetaDataTab", Tab<EditTab>(field, reference))
				};

				OrderCommandTests.Request("id=" + orderId);
				Save(Module<OrderPaymentEdit>(controls("25.50", "Pending", "R-1")));
				var edited = OrderHelper.GetPurchaseOrderById(orderId);
				Assert.Equal("R-1", edited.OrderForms[0].Payments.Single()[field.Name]);
				var repository = host.Get<IOrderRepository>();
				repository.Save(edited);
				Mediachase.Commerce.Orders.Managers.OrderGroupLockManager.UnlockOrderGroup(orderId);

				var saved = OrderContext.Current.Get<PurchaseOrder>(orderId);
				var payment = (CreditCardPayment)saved.OrderForms[0].Payments.Single();
				Assert.Equal((25.50m, "Pending", methodId, "Cash at the counter"), (payment.Amount, payment.Status, payment.PaymentMethodId, payment.PaymentMethodName));
				Assert.Equal(2, saved.OrderForms[0].LineItems.Count);

				OrderCommandTests.Request("id=" + orderId + "&PaymentId=" + payment.PaymentId);
				Save(Module<OrderPaymentEdit>(controls("30.00", "Processed", "R-2")));
				edited = OrderHelper.GetPurchaseOrderById(orderId);
				Assert.Equal("R-2", edited.OrderForms[0].Payments.Single()[field.Name]);
				repository.Save(edited);
				payment = (CreditCardPayment)OrderContext.Current.Get<PurchaseOrder>(orderId).OrderForms[0].Payments.Single();
				Assert.Equal((30m, "Processed"), (payment.Amount, payment.Status));
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}
	}
}
