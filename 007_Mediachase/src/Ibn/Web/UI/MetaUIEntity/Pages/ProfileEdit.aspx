<%@ Page Language="C#" AutoEventWireup="true" Inherits="Mediachase.Ibn.Web.UI.MetaUIEntity.Pages.ProfileEdit" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.UI.Web.Modules" Assembly="Mediachase.Commerce.Manager" %>
<html>
<head runat="server"><title>Commerce Manager</title></head>
<body>
	<form id="form1" runat="server">
		<mc:DialogTemplateNextNew ID="pT" runat="server" />
	</form>
</body>
</html>
