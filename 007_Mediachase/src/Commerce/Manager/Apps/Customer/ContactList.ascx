<%@ Control Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.Data" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.Data.Business" %>
<%@ Import Namespace="Mediachase.Web.Console.Controls" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<script runat="server">
	// The contacts of the business foundation's Contact class, keyed by their id, bound after the view's commands ran
	// (the delete command deletes the checked ones).
	protected void Page_PreRender(object sender, EventArgs e)
	{
		MyListView.DataSource = BusinessManager.List("Contact", new FilterElement[0]).ToList();
		MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString("PrimaryKeyId");
		MyListView.DataBind();
	}
</script>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Customer" ViewId="Contact-List" />
