<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.MembershipAccountEdit" %>
<%@ Register TagPrefix="uc" TagName="BooleanEditControl" Src="~/Core/Controls/BooleanEditControl.ascx" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<table>
<tr><td><asp:Label ID="UserNameLabel" runat="server" Text="User name" /></td><td>
<asp:TextBox ID="UserNameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="UserNameRequired" runat="server" ControlToValidate="UserNameTextBox" Display="Dynamic" ErrorMessage="*" />
</td></tr>
<%-- The password of a new login: the row is hidden, and its validators with it, when the contact has a login. --%>
<tr id="TrPassword" runat="server"><td><asp:Label ID="LabelPassword" runat="server" Text="Password" /></td><td>
<asp:TextBox ID="TbPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="PasswordRequired" runat="server" ControlToValidate="TbPassword" Display="Dynamic" ErrorMessage="*" />
<asp:CustomValidator ID="PasswordCustomValidator" runat="server" Display="Dynamic" OnServerValidate="UserPassword_ServerValidate" />
</td></tr>
<tr><td><asp:Label ID="Label14" runat="server" Text="Description" /></td><td><asp:TextBox ID="tbDescription" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label5" runat="server" Text="E-mail" /></td><td>
<asp:TextBox ID="tbEmailText" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbEmailText" Display="Dynamic" ErrorMessage="*" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbEmailText" Display="Dynamic" ErrorMessage="*"
	ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" />
</td></tr>
<tr><td><asp:Label ID="Label6" runat="server" Text="Approved" /></td><td><uc:BooleanEditControl ID="IsApproved" runat="server" /></td></tr>
</table>
<c1:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
<c1:IMButton ID="btnCancel" runat="server" />
