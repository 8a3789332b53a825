<%@ Control Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="Mediachase.Commerce.Orders.Managers" %>
<%@ Import Namespace="Mediachase.Web.Console.Common" %>
<%@ Import Namespace="Mediachase.Web.Console.Controls" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<script runat="server">
	// The payment methods of the query string's language (lang, English without it), active or not, keyed by their id,
	// bound after the view's commands ran (the delete command deletes the checked ones).
	protected void Page_PreRender(object sender, EventArgs e)
	{
		MyListView.DataSource = PaymentManager.GetPaymentMethods(ManagementHelper.GetStringValue(Request.QueryString["lang"], "en"), true).PaymentMethod.DefaultView;
		MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString("PaymentMethodId");
		MyListView.DataBind();
	}
</script>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Order" ViewId="PaymentMethods-List" />
