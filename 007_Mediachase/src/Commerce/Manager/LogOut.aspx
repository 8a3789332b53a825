<%@ Page Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Logout" %>
<html>
<head runat="server"><title>Commerce Manager</title></head>
<body>
	<form id="form1" runat="server">
		You are logged out.
		<asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/EpiServerLogin.aspx" Text="Log in again" />
	</form>
</body>
</html>
