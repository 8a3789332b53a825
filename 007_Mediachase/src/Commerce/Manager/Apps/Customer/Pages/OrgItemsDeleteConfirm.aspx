<%@ Page Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Pages.OrgItemsDeleteConfirm" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.UI.Web.Modules" Assembly="Mediachase.Commerce.Manager" %>
<html>
<head runat="server"><title>Commerce Manager</title></head>
<body>
	<form id="form1" runat="server">
		<mc:DialogTemplateNextNew ID="pT" runat="server" />
		Delete the organization's contacts and child organizations too?
	</form>
</body>
</html>
