<%@ Page Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.EPiServerLogin" %>
<html>
<head id="Head1" runat="server"><title>Commerce Manager</title></head>
<body>
	<form id="form1" runat="server">
		<asp:Panel ID="LoginPanel" runat="server">
			<asp:Label ID="Label2" runat="server" Text="Log in" />
			<asp:Login ID="LoginCtrl" runat="server">
				<LayoutTemplate>
					<table>
						<tr><td>User name</td><td><asp:TextBox ID="UserName" runat="server" /></td></tr>
						<tr><td>Password</td><td><asp:TextBox ID="Password" runat="server" TextMode="Password" /></td></tr>
						<tr id="ApplicationRow" runat="server"><td>Application</td><td><asp:TextBox ID="Application" runat="server" /></td></tr>
						<tr><td colspan="2"><asp:CheckBox ID="RememberMe" runat="server" Text="Remember me" /></td></tr>
						<tr><td colspan="2"><asp:Literal ID="FailureText" runat="server" /></td></tr>
						<tr><td colspan="2"><asp:Button ID="LoginButton" runat="server" CommandName="Login" Text="Log in" /></td></tr>
					</table>
				</LayoutTemplate>
			</asp:Login>
			<asp:HyperLink ID="HyperLinkSysReqs" runat="server" Text="System requirements" />
		</asp:Panel>
		<asp:Panel ID="RegisterPanel" runat="server" Visible="false">
			<asp:CreateUserWizard ID="CreateUserWizard1" runat="server">
				<WizardSteps>
					<asp:CreateUserWizardStep ID="CreateUserWizardStep1" runat="server" />
				</WizardSteps>
			</asp:CreateUserWizard>
			<asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/EpiServerLogin.aspx" Text="Log in" />
		</asp:Panel>
	</form>
</body>
</html>
