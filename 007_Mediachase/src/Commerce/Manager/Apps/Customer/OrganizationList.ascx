<%@ Control Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.Data" %>
<%@ Import Namespace="Mediachase.Commerce.Customers" %>
<%@ Import Namespace="Mediachase.Web.Console.Controls" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<script runat="server">
	// The organizations, keyed by their id and meta class (as the delete command reads them), bound after the view's
	// commands ran.
	protected void Page_PreRender(object sender, EventArgs e)
	{
		MyListView.DataSource = CustomerContext.Current.GetOrganizations().ToList();
		MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString("PrimaryKeyId", "MetaClassName");
		MyListView.DataBind();
	}
</script>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Customer" ViewId="Organization-List" />
