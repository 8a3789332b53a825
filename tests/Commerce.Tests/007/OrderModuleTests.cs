using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Manager.Apps.Order.Modules;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Controls;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's order modules as the order dialogs use them: the dialog loads the module, the user fills its
	/// fields (the markup's controls, made here), the module's values become the command's arguments and the
	/// command handler named in the command configuration runs them, on a purchase order of two line items saved
	/// in the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderModuleTests
	{
		private const string Handlers = "Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.";

		private static void Request(string query)
		{
			try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", query), new HttpResponse(new StringWriter()));
			SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
				new HttpSessionStateContainer("orders", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
		}

		private static IPurchaseOrder CreatePurchaseOrder(CommerceDatabaseHost host, string warehouseCode)
		{
			var repository = host.Get<IOrderRepository>();
			var factory = host.Get<IOrderGroupFactory>();
			var cart = repository.Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
			var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
			if (!cart.Forms.Contains(form))
				cart.Forms.Add(form);
			var shipment = factory.CreateShipment(cart);
			shipment.WarehouseCode = warehouseCode;
			cart.AddShipment(form, shipment);
			foreach (var code in new[] { "shirt", "cap" })
			{
				var lineItem = factory.CreateLineItem(code, cart);
				lineItem.Quantity = 2;
				lineItem.PlacedPrice = 10m;
				cart.AddLineItem(shipment, lineItem);
			}
			repository.Save(cart);
			return repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(cart).OrderGroupId);
		}

		/// <summary>The module with the controls its markup declares, in a page, as the dialog loads it.</summary>
		private static T Module<T>(params (string Field, Control Control)[] controls) where T : UserControl, new()
		{
			var module = new T();
			foreach (var (field, control) in controls)
			{
				control.ID = field;
				typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(module, control);
				module.Controls.Add(control);
			}
			var page = (Page)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Page));
			foreach (var field in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (field.FieldType == typeof(HttpContext) || field.FieldType == typeof(HttpRequest) || field.FieldType == typeof(HtmlForm))
					field.SetValue(page, field.FieldType == typeof(HttpContext) ? HttpContext.Current : field.FieldType == typeof(HtmlForm) ? new HtmlForm() : HttpContext.Current.Request);
			module.Page = page;
			return module;
		}

		private static void Run(string handlerName, IDictionary<string, string> values)
		{
			var handler = AssemblyUtil.LoadObject(Handlers + handlerName + ", Mediachase.Commerce.Manager");
			var parameters = new CommandParameters("cmd", new Dictionary<string, string>(values));
			Assert.True(((ICommandEnableHandler)handler).IsEnable(null, parameters));
			((ICommand)handler).Invoke(null, parameters);
		}

		/// <summary>
		/// A note written in the note dialog is added to the order being edited; opened again by its id, the dialog
		/// shows it, and the changed text replaces the note's.
		/// </summary>
		[Fact]
		public void A_note_is_added_and_edited_through_the_note_dialog()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var orderId = CreatePurchaseOrder(host, "default").OrderLink.OrderGroupId;
				Request("id=" + orderId);
				var title = new TextBox();
				var text = new TextBox();
				var dialog = Module<OrderNoteEdit>(("tbNoteTitle", title), ("tbNoteText", text), ("lblErrorInfo", new Label()),
					("CreatedByLabel", new Label()), ("CreateDateLabel", new Label()), ("CreatorRow", new HtmlTableRow()), ("CreateDateRow", new HtmlTableRow()));
				dialog.LoadControlValues(null);
				title.Text = "Call back";
				text.Text = "The customer asks for a gift wrap.";
				var values = dialog.SaveControlValues(null);
				Assert.False(values.ContainsKey("OrderNoteId"));
				Run("AddNoteHandler", values);

				var note = ((IOrderGroup)OrderHelper.GetPurchaseOrderById(orderId)).Notes.Single();
				Assert.Equal(("Call back", "The customer asks for a gift wrap."), (note.Title, note.Detail));

				var session = SessionStateUtility.GetHttpSessionStateFromContext(HttpContext.Current);
				HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "id=" + orderId + "&OrderNoteId=" + note.OrderNoteId), new HttpResponse(new StringWriter()));
				SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, session);
				title = new TextBox();
				text = new TextBox();
				var creator = new HtmlTableRow { Visible = false };
				dialog = Module<OrderNoteEdit>(("tbNoteTitle", title), ("tbNoteText", text), ("lblErrorInfo", new Label()),
					("CreatedByLabel", new Label()), ("CreateDateLabel", new Label()), ("CreatorRow", creator), ("CreateDateRow", new HtmlTableRow()));
				dialog.LoadControlValues(null);
				Assert.Equal(("Call back", "The customer asks for a gift wrap."), (title.Text, text.Text));
				Assert.True(creator.Visible);
				text.Text = "Gift wrap in red.";
				values = dialog.SaveControlValues(null);
				Assert.Equal(note.OrderNoteId.ToString(), values["OrderNoteId"]);
				Run("EditNoteHandler", values);

				Assert.Equal("Gift wrap in red.", ((IOrderGroup)OrderHelper.GetPurchaseOrderById(orderId)).Notes.Single().Detail);
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}

		/// <summary>
		/// The pick-list dialog, asked from the shipment list of a warehouse with the selected shipments, offers that
		/// warehouse's pick lists and a new list named by the time; the chosen list and the shipments go to the
		/// pick-pack command.
		/// </summary>
		[Fact]
		public void The_pick_list_dialog_offers_the_warehouse_pick_lists_for_the_selected_shipments()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var north = "N" + Guid.NewGuid().ToString("N").Substring(0, 9);
				var order = CreatePurchaseOrder(host, north);
				var dto = new PickListDto();
				dto.PickList.AddPickListRow("Morning run", DateTime.UtcNow, Guid.NewGuid().ToString(), north);
				dto.PickList.AddPickListRow("South run", DateTime.UtcNow, Guid.NewGuid().ToString(), "S" + north.Substring(1));
				PickListManager.SaveDto(dto);
				var items = string.Join(";", order.GetFirstForm().Shipments.Select(x => CalretecListView.MakePrimaryKeyIdString(order.OrderLink.OrderGroupId.ToString(), x.ShipmentId.ToString(), order.CustomerId.ToString())));
				Request("WarehouseCode=" + north + "&Items=" + HttpUtility.UrlEncode(items));

				var name = new TextBox();
				var existing = new RadioButton();
				var list = new DropDownList();
				var dialog = Module<PickListAddShipments>(("listName", name), ("createNewOption", new RadioButton()), ("addToExistingOption", existing),
					("list", list), ("listNameValidator", new CustomValidator()));
				typeof(PickListAddShipments).GetMethod("Page_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
				Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), name.Text.Substring(0, 10));
				var morning = list.Items.Cast<ListItem>().Single();
				Assert.Equal("Morning run", morning.Text);

				existing.Checked = true;
				var values = dialog.SaveControlValues(null);
				Assert.Equal(morning.Value, values["TargetPickListId"]);
				Assert.Equal(north, values["WarehouseCode"]);
				Assert.Equal(items, values["Items"]);
			}
		}

		/// <summary>
		/// The complete-shipment dialog shows the packed shipment's customer, method and address and hands the
		/// tracking number on to the complete command; a shipment that is not being packed is not found.
		/// </summary>
		[Fact]
		public void The_complete_shipment_dialog_shows_the_packed_shipment_and_hands_on_its_tracking_number()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<IOrderRepository>();
				var order = CreatePurchaseOrder(host, "default");
				var shipment = order.GetFirstShipment();
				var address = host.Get<IOrderGroupFactory>().CreateOrderAddress(order);
				address.Id = "Home";
				address.Line1 = "1 Harbour Street";
				address.City = "Leith";
				shipment.ShippingAddress = address;
				((Shipment)shipment).ShippingMethodName = "Ground";
				shipment.OrderShipmentStatus = OrderShipmentStatus.Packing;
				repository.Save(order);

				Func<OrderShipmentStatus, (ShipmentComplete Dialog, Label Info, Label Method, Literal Address, TextBox Tracking)> open = status =>
				{
					var saved = repository.Load<IPurchaseOrder>(order.OrderLink.OrderGroupId);
					saved.GetFirstShipment().OrderShipmentStatus = status;
					repository.Save(saved);
					Request("OrderGroupId=" + order.OrderLink.OrderGroupId + "&ShipmentId=" + shipment.ShipmentId);
					var controls = (Info: new Label(), Method: new Label(), Address: new Literal(), Tracking: new TextBox { ClientIDMode = ClientIDMode.Static });
					var dialog = Module<ShipmentComplete>(("InfoLabel", controls.Info), ("InfoTable", new HtmlTable()), ("ShipmentIdLabel", new Label()),
						("CustomerLabel", new Label()), ("AddressLabel", controls.Address), ("MethodLabel", controls.Method),
						("TrackingNumber", controls.Tracking), ("TrackingNumberValidator", new RequiredFieldValidator()));
					typeof(ShipmentComplete).GetMethod("Page_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
					return (dialog, controls.Info, controls.Method, controls.Address, controls.Tracking);
				};

				var packed = open(OrderShipmentStatus.Packing);
				Assert.False(packed.Info.Visible);
				Assert.Equal("Ground", packed.Method.Text);
				Assert.StartsWith("1 Harbour Street, Leith", packed.Address.Text);
				packed.Tracking.Text = " TRK-1001 ";
				var values = packed.Dialog.SaveControlValues(null);
				Assert.Equal(("TRK-1001", shipment.ShipmentId.ToString()), (values["TrackingNumber"], values["ShipmentId"]));

				var released = open(OrderShipmentStatus.Released);
				Assert.True(released.Info.Visible);
				Assert.Equal("Shipment is not found", released.Info.Text);
			}
		}

		/// <summary>
		/// The order view's save button is on while no one holds the order's edit lock or the user holds it, and off
		/// while another user edits the order.
		/// </summary>
		[Fact]
		public void The_order_view_may_be_saved_only_by_the_user_holding_its_edit_lock()
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			try
			{
				PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
				var orderId = CreatePurchaseOrder(host, "default").OrderLink.OrderGroupId;
				Request("id=" + orderId);
				var post = new Button();
				var view = Module<GeneralView>(("post", post));
				Func<bool> enabled = () => { typeof(GeneralView).GetMethod("OnPreRender", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { EventArgs.Empty }); return post.Enabled; };

				Assert.True(enabled());
				OrderGroupLockManager.LockOrderGroup(orderId, Guid.NewGuid());
				Assert.False(enabled());
				OrderGroupLockManager.UnlockOrderGroup(orderId);
				OrderGroupLockManager.LockOrderGroup(orderId, PrincipalInfo.CurrentPrincipal.GetContactId());
				Assert.True(enabled());
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}

		/// <summary>
		/// The pick-list dialog accepts an existing list only when one is chosen, and a new list only with a name.
		/// </summary>
		[Fact]
		public void The_pick_list_dialog_refuses_a_new_list_without_a_name_and_an_existing_one_not_chosen()
		{
			Request("WarehouseCode=north");
			var name = new TextBox { Text = " " };
			var createNew = new RadioButton { Checked = true };
			var existing = new RadioButton();
			var list = new DropDownList();
			var dialog = Module<PickListAddShipments>(("listName", name), ("createNewOption", createNew), ("addToExistingOption", existing),
				("list", list), ("listNameValidator", new CustomValidator()));
			Func<bool> valid = () => { var args = new ServerValidateEventArgs("", false); dialog.listNameCheck(null, args); return args.IsValid; };

			Assert.False(valid());
			name.Text = "Evening run";
			Assert.True(valid());
			Assert.Equal("Evening run", dialog.SaveControlValues(null)["NewPickListName"]);

			createNew.Checked = false;
			existing.Checked = true;
			Assert.False(valid());
			list.Items.Add(new ListItem("Morning run", "7"));
			Assert.True(valid());
			var values = dialog.SaveControlValues(null);
			Assert.Equal("7", values["TargetPickListId"]);
			Assert.False(values.ContainsKey("NewPickListName"));
		}
	}
}
