<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.MembershipAccountChangePassword" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<table>
<%-- Another user's password is set without the current one (the provider resets it): this row and its buttons. --%>
<tr id="TrChangePasswordForced" runat="server"><td>
<asp:Label ID="label1" runat="server" Text="Change password" />
<asp:Label ID="LabelPassword" runat="server" Text="User name" />
<asp:TextBox ID="TbUserName" runat="server" />
<asp:Label ID="Label2" runat="server" Text="New password" />
<asp:TextBox ID="TbNewPassword" runat="server" TextMode="Password" />
<asp:Label ID="PasswordChangeDescription" runat="server" />
<asp:CustomValidator ID="PasswordCustomValidator" runat="server" Display="Dynamic" OnServerValidate="UserPassword_ServerValidate" />
<c1:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
<c1:IMButton ID="btnCancel" runat="server" />
</td></tr>
<%-- One's own password is changed with the current one, in the change password control: its styled buttons post back
     through its hidden submit button. --%>
<tr id="TrChangePassword" runat="server"><td>
<asp:ChangePassword ID="aspChangePassword" runat="server" DisplayUserName="true">
	<ChangePasswordTemplate>
		<asp:TextBox ID="UserName" runat="server" />
		<asp:TextBox ID="CurrentPassword" runat="server" TextMode="Password" />
		<asp:TextBox ID="NewPassword" runat="server" TextMode="Password" />
		<asp:TextBox ID="ConfirmNewPassword" runat="server" TextMode="Password" />
		<asp:Literal ID="FailureText" runat="server" />
		<asp:Button ID="btnRealChangePassword" runat="server" CommandName="ChangePassword" Text="Change password" />
		<c1:IMButton ID="ChangePasswordPushButton" runat="server" />
		<c1:IMButton ID="CancelPushButton" runat="server" />
	</ChangePasswordTemplate>
</asp:ChangePassword>
</td></tr>
</table>
