using System;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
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
		internal static T Module<T>(params (string Field, Control Control)[] controls) where T : UserControl, new()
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
					field.SetValue(page, field.FieldType == typeof(HttpContext) ? HttpContext.Current : field.FieldType == typeof(HtmlForm) ? new HtmlForm() : HttpContext.Current.Request);
			typeof(Page).GetField("scriptManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page,
				Activator.CreateInstance(typeof(ClientScriptManager), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { page }, null));
			page.AppRelativeVirtualPath = "~/Apps/Shell/Pages/ContentFrame.aspx";
			module.Page = page;
			return module;
		}

		/// <summary>A control of the dialog with the controls its own markup declares.</summary>
		private static T Part<T>(params (string Field, Control Control)[] controls) where T : Control, new()
		{
			var part = new T();
			foreach (var (field, control) in controls)
			{
				control.ID = field;
				typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(part, control);
				part.Controls.Add(control);
			}
			return part;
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

		internal static void Save(object dialog)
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

		/// <summary>
		/// The line-item dialog of a purchase order's shipment changes the quantity and placed price of the chosen line
		/// item of the order being edited and writes the meta-data tab's value into its properties; the other line item
		/// stays as it was, and the order saved keeps the change.
		/// </summary>
		[Fact]
		public void A_line_item_is_edited_through_the_line_item_dialog()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var field = UserField(OrderContext.Current.LineItemMetaClass, "GiftWrap");
				var orderId = CreatePurchaseOrder(host);
				var order = OrderContext.Current.Get<PurchaseOrder>(orderId);
				var shirt = order.OrderForms[0].LineItems.Single(x => x.Code == "shirt");
				OrderCommandTests.Request("id=" + orderId + "&LineItemId=" + shirt.LineItemId + "&ContainerId=" + order.OrderForms[0].Shipments[0].ShipmentId + "&CommandViewName=PurchaseOrder-ObjectView");

				var dialog = Module<OrderLineItemEdit>(("Quantity", new TextBox { Text = "3" }), ("PlacedPrice", new TextBox { Text = "12.00" }),
					("DiscountAmount", new TextBox { Text = "0" }), ("DiscountDescription", new TextBox()),
					("DiscountAmountType", new DropDownList { Items = { new ListItem("%", "1"), new ListItem("Value", "2") } }),
					("MetaDataTab", Tab<EditTab>(field, "Red paper")));
				// The order the dialog loads when it opens.
				typeof(OrderLineItemEdit).GetField("_currentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog,
					typeof(CartBaseUserControl).GetProperty("CurrentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog));
				Save(dialog);

				var edited = OrderHelper.GetPurchaseOrderById(orderId);
				var lineItems = edited.OrderForms[0].LineItems;
				Assert.Equal((3m, 12m, "Red paper"), (lineItems.Single(x => x.Code == "shirt").Quantity, lineItems.Single(x => x.Code == "shirt").PlacedPrice,
					(string)((EPiServer.Commerce.Storage.IExtendedProperties)lineItems.Single(x => x.Code == "shirt")).Properties[field.Name]));
				Assert.Equal((2m, 10m), (lineItems.Single(x => x.Code == "cap").Quantity, lineItems.Single(x => x.Code == "cap").PlacedPrice));

				host.Get<IOrderRepository>().Save(edited);
				var saved = OrderContext.Current.Get<PurchaseOrder>(orderId).OrderForms[0].LineItems.Single(x => x.Code == "shirt");
				Assert.Equal((3m, 12m), (saved.Quantity, saved.PlacedPrice));
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}

		/// <summary>
		/// The complete-return dialog, opened on a return whose items were received, shows the return's total with
		/// nothing to refund (nothing was captured) and, saved, completes the return and notes its new status on the
		/// order.
		/// </summary>
		[Fact]
		public void A_received_return_is_completed_through_the_complete_return_dialog()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var orderId = CreatePurchaseOrder(host);
				var order = OrderContext.Current.Get<PurchaseOrder>(orderId);
				order.MarketId = Mediachase.Commerce.MarketId.Default;
				var returnForm = Mediachase.Commerce.Orders.Managers.ReturnExchangeManager.AddNewReturnFormToPurchaseOrder(order);
				Mediachase.Commerce.Orders.Managers.ReturnExchangeManager.AddNewReturnLineItemToReturnForm(returnForm, order.OrderForms[0].LineItems.Single(x => x.Code == "shirt"), 1, "Too small");
				order.AcceptChanges();
				var repository = host.Get<IOrderRepository>();
				var stored = repository.Load<IPurchaseOrder>(orderId);
				host.Get<IReturnOrderService>().AcknowledgeReceiptOfItems(stored.ReturnForms.Single());
				repository.Save(stored);
				var returnFormId = stored.ReturnForms.Single().OrderFormId;
				// The application's paths, which the dialog resolves its button images by.
				if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
				{
					AppDomain.CurrentDomain.SetData(".appVPath", "/");
					AppDomain.CurrentDomain.SetData(".appPath", System.IO.Path.GetTempPath());
				}
				OrderCommandTests.Request("id=" + orderId + "&ReturnOrderFormId=" + returnFormId);

				var itemsTotal = new Label();
				var amount = new TextBox();
				var dialog = Module<OrderCompleteReturnForm>(("tbAmount", amount), ("lblItemsTotal", itemsTotal), ("lblInvalidDiscountsTotal", new Label()),
					("lblExchangeTotal", new Label()), ("blWarnings", new BulletedList()),
					("TransactionTypeControl1", Part<PaymentTransactionTypeControl>(("pnlTransactionType", new Panel()), ("ddlTransactionType", new DropDownList()),
						("pnlOrderPayments", new Panel()), ("ExistingPayments", new Label()), ("rblOrderPayments", new RadioButtonList()))),
					("PaymentMethodSelectControl1", Part<PaymentMethodSelectControl>(("pnlAmount", new Panel()), ("tbAmount", new TextBox()),
						("PaymentMethodList", new DropDownList()), ("MetaPlaceHolder", new PlaceHolder()), ("MetaDataTab", new PaymentSelectEditTab()))));
				typeof(OrderCompleteReturnForm).GetMethod("Page_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
				Assert.Equal("0.00", amount.Text);
				Save(dialog);
				var error = (Label)typeof(OrderCompleteReturnForm).GetField("lblErrorInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				Assert.True(string.IsNullOrEmpty(error.Text), error.Text);

				var completed = repository.Load<IPurchaseOrder>(orderId);
				Assert.Equal(ReturnFormStatus.Complete, completed.ReturnForms.Single().Status);
				Assert.Contains(completed.Notes, note => note.Detail.Contains(returnFormId.ToString()) && note.Detail.Contains("Complete"));
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}

		/// <summary>
		/// The payment-process dialog adds a pending payment of the payment method chosen among the order's market's
		/// methods, of the class the method names and the amount entered, saves the order and leaves edit mode.
		/// </summary>
		[Fact]
		public void A_payment_is_created_through_the_payment_process_dialog()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var orderId = CreatePurchaseOrder(host);
				var market = "P" + Guid.NewGuid().ToString("N").Substring(0, 7);
				var order = OrderContext.Current.Get<PurchaseOrder>(orderId);
				order.MarketId = new Mediachase.Commerce.MarketId(market);
				order.AcceptChanges();
				var methodId = Guid.NewGuid();
				using (var connection = new System.Data.SqlClient.SqlConnection(DatabaseHost.ConnectionString))
				{
					connection.Open();
					var command = new System.Data.SqlClient.SqlCommand("insert into PaymentMethod (PaymentMethodId, Name, LanguageId, SystemKeyword, PaymentImplementationClassName) values (@Id, 'Cash', 'en', @Keyword, @ClassName); " +
						"insert into MarketPaymentMethods (MarketId, PaymentMethodId) values (@Market, @Id)", connection);
					command.Parameters.AddWithValue("@Id", methodId);
					command.Parameters.AddWithValue("@Keyword", "cash" + methodId.ToString("N").Substring(0, 8));
					command.Parameters.AddWithValue("@ClassName", typeof(OtherPayment).FullName + ", Mediachase.Commerce");
					command.Parameters.AddWithValue("@Market", market);
					command.ExecuteNonQuery();
				}
				OrderCommandTests.Request("id=" + orderId);

				var dialog = Module<OrderPaymentProcess>(
					("TransactionTypeControl1", Part<PaymentTransactionTypeControl>(("pnlTransactionType", new Panel()), ("ddlTransactionType", new DropDownList()),
						("pnlOrderPayments", new Panel()), ("ExistingPayments", new Label()), ("rblOrderPayments", new RadioButtonList()))),
					("PaymentMethodSelectControl1", Part<PaymentMethodSelectControl>(("pnlAmount", new Panel()), ("tbAmount", new TextBox { Text = "15.00" }),
						("PaymentMethodList", new DropDownList { Items = { new ListItem("Cash", methodId.ToString()) } }), ("MetaPlaceHolder", new PlaceHolder()),
						("MetaDataTab", new PaymentSelectEditTab()))));
				Save(dialog);
				var error = (Label)typeof(OrderPaymentProcess).GetField("lblErrorInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				Assert.True(string.IsNullOrEmpty(error.Text), error.Text);

				Guid? editor;
				Assert.False(OrderHelper.IsPurchaseOrderInEditMode(orderId, out editor));
				var saved = OrderContext.Current.Get<PurchaseOrder>(orderId);
				var payment = (OtherPayment)saved.OrderForms[0].Payments.Single();
				Assert.Equal((15m, "Pending", methodId, "Cash"), (payment.Amount, payment.Status, payment.PaymentMethodId, payment.PaymentMethodName));
				Assert.Equal(2, saved.OrderForms[0].LineItems.Count);
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}
	}
}
