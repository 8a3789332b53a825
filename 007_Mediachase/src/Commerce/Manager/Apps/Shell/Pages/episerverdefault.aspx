<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Xml" %>
<%@ Import Namespace="Mediachase.BusinessFoundation" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.XmlObjectModel" %>
<%@ Import Namespace="Mediachase.Web.Console" %>
<%@ Import Namespace="Mediachase.Web.Console.Common" %>
<%@ Import Namespace="Mediachase.Web.Console.Config" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<script runat="server">
	// The back office's shell: the left menu from the navigation view "LeftMenu" (less the items the left-menu
	// customization hid), and the control of the view that the query string names (app "_a", view "_v"), from the view's
	// "ControlUrl" attribute, with the buttons of its toolbar; the menu alone without a view.
	protected void Page_Init(object sender, EventArgs e)
	{
		Navigation navigation = XmlModelHelper.GetNavigation("LeftMenu", String.Empty, true);
		if (navigation != null && navigation.Tabs != null && navigation.Tabs.Tab != null)
		{
			foreach (Tab tab in navigation.Tabs.Tab)
			{
				if (IsHidden(tab.allElements))
					continue;
				LeftMenu.Controls.Add(new LiteralControl("<h3>" + HttpUtility.HtmlEncode(tab.text) + "</h3>"));
				if (tab.Items != null)
					AddLinks(tab.Items);
			}
		}

		string appId = ManagementHelper.GetAppIdFromQueryString();
		string viewId = ManagementHelper.GetViewIdFromQueryString();
		if (String.IsNullOrEmpty(viewId))
			return;
		AdminView view = ManagementContext.Current.FindView(appId, viewId, null);
		if (view == null || view.Attributes["ControlUrl"] == null)
		{
			Response.StatusCode = 404;
			Response.Write(HttpUtility.HtmlEncode("No view " + viewId + " in app " + appId + "."));
			Response.End();
		}
		ViewTitle.Text = HttpUtility.HtmlEncode(view.Attributes["Name"] ?? viewId);
		Control control = LoadControl((string)view.Attributes["ControlUrl"]);
		control.ID = "View";
		ViewPlace.Controls.Add(control);
	}

	private static bool IsHidden(XmlAttribute[] attributes)
	{
		if (attributes != null)
			foreach (XmlAttribute attribute in attributes)
				if (attribute.LocalName == "hidden" && attribute.Value == "true")
					return true;
		return false;
	}

	// The view's commands go to the command manager (the list's row buttons post theirs with the row's arguments); each
	// button of the view's toolbar runs its command.
	protected void Page_PreRender(object sender, EventArgs e)
	{
		string appId = ManagementHelper.GetAppIdFromQueryString();
		string viewId = ManagementHelper.GetViewIdFromQueryString();
		if (String.IsNullOrEmpty(viewId))
			return;
		ListViewUI list = XmlModelHelper.GetListViewUI(viewId, String.Empty);
		if (list != null && list.Commands != null && list.Commands.Command != null)
			foreach (Command command in list.Commands.Command)
				CM.AddCommand(String.Empty, appId, viewId, command.id);
		if (list == null || list.Toolbar == null || list.Toolbar.Items == null)
			return;
		foreach (ToolBarItem item in list.Toolbar.Items)
		{
			if (String.IsNullOrEmpty(item.commandName))
				continue;
			bool enabled;
			string script = CM.AddCommand(String.Empty, appId, viewId, item.commandName, new Dictionary<string, string>(), out enabled);
			if (!enabled)
				continue;
			HyperLink button = new HyperLink();
			button.ID = item.id;
			button.Text = HttpUtility.HtmlEncode(item.text);
			button.NavigateUrl = "javascript:" + script;
			Toolbar.Controls.Add(button);
			Toolbar.Controls.Add(new LiteralControl(" "));
		}
	}

	private void AddLinks(Link[] links)
	{
		foreach (Link link in links)
		{
			if (IsHidden(link.allElements))
				continue;
			string url = null;
			if (link.allElements != null)
				foreach (XmlAttribute attribute in link.allElements)
					if (attribute.LocalName == "url" || (attribute.LocalName == "clientscript" && url == null))
						url = attribute.LocalName == "url" ? attribute.Value : "javascript:" + attribute.Value;
			HyperLink item = new HyperLink();
			item.Text = HttpUtility.HtmlEncode(link.text);
			item.NavigateUrl = url;
			LeftMenu.Controls.Add(item);
			LeftMenu.Controls.Add(new LiteralControl("<br />"));
			if (link.Items != null)
				AddLinks(link.Items);
		}
	}
</script>
<html>
<head runat="server"><title>Commerce Manager</title></head>
<body>
	<form id="form1" runat="server">
		<asp:ScriptManager ID="ScriptManager1" runat="server" />
		<mc:CommandManager ID="CM" runat="server" ContainerId="CommandContainer" />
		<asp:PlaceHolder ID="CommandContainer" runat="server" />
		<asp:PlaceHolder ID="LeftMenu" runat="server" />
		<h2><asp:Literal ID="ViewTitle" runat="server" /></h2>
		<asp:PlaceHolder ID="Toolbar" runat="server" />
		<asp:PlaceHolder ID="ViewPlace" runat="server" />
		<a href="../../../LogOut.aspx">Log out</a>
		<script type="text/javascript">
			// The shell's client calls that the views' scripts make: another view of the shell (a business-foundation
			// class's view is its class's view in the Customer app, as Contact-List), and the message of a command.
			var CSManagementClient = {
				ChangeView: function (app, view, params) { location.href = 'episerverdefault.aspx?_a=' + app + '&_v=' + view + (params ? '&' + params : ''); },
				ChangeBafView: function (className, view, params) { CSManagementClient.ChangeView('Customer', className + '-' + view, params); },
				SetSaveStatus: function (message) { alert(message); },
				confirmSubmit: function (message) { alert(message); },
				// The shell has no tabs: the page stays.
				CloseTab: function () { }
			};
			// The order views' client: an order's object view (class PurchaseOrder, PaymentPlan or ShoppingCart) with its
			// customer, and the order create view for a customer.
			var CSOrderClient = {
				ViewOrder2: function (orderClass, id, customerId) { CSManagementClient.ChangeView('Order', orderClass + '-ObjectView', 'id=' + id + '&customerid=' + customerId); },
				NewPurchaseOrder: function (customerId) { CSManagementClient.ChangeView('Order', 'OrderCreate', 'CustomerId=' + customerId); },
				NewPaymentPlan: function (customerId) { CSManagementClient.ChangeView('Order', 'OrderCreate', 'CustomerId=' + customerId); }
			};
			// The check of a dialog's form before its OK posts (DialogLayoutControl, RoleAssignmentEdit): the validators of each
			// validation group named pass, as ASP.NET's client validation checks them.
			function RunValidation(groups) {
				for (var i = 0; i < groups.length; i++)
					if (typeof (Page_ClientValidate) === 'function' && !Page_ClientValidate(groups[i]))
						return false;
				return true;
			}
			// The layout of a payment's meta-data form after the payment method picker loads it (PaymentMethodSelectControl):
			// the form keeps the layout it is rendered with.
			function OptimizeMetaForm() {
			}
			// The buttons of a form that posts (the Publish view's publish button): disabled once the click has posted it.
			function DisableButtons(button) {
				setTimeout(function () {
					var buttons = button.form.getElementsByTagName('button');
					for (var i = 0; i < buttons.length; i++)
						buttons[i].disabled = true;
				}, 0);
			}
			// The address picker of the line-item move dialog (OrderLineItemMove): the hidden field keeps the address picked
			// in the list.
			function initSelector(listId, fieldId, value) {
				var list = document.getElementById(listId), field = document.getElementById(fieldId);
				field.value = value;
				list.onchange = function () { field.value = list.value; };
			}
		</script>
	</form>
</body>
</html>
