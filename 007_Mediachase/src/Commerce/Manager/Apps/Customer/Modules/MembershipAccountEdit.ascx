<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.MembershipAccountEdit" %>
<%@ Register TagPrefix="uc" TagName="BooleanEditControl" Src="~/Core/Controls/BooleanEditControl.ascx" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<asp:Label ID="UserNameLabel" runat="server" />
<asp:TextBox ID="UserNameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="UserNameRequired" runat="server" ControlToValidate="UserNameTextBox" Display="Dynamic" ErrorMessage="*" />
<table><tr id="TrPassword" runat="server"><td></td></tr></table>
<asp:Label ID="LabelPassword" runat="server" />
<asp:TextBox ID="TbPassword" runat="server" />
<asp:RequiredFieldValidator ID="PasswordRequired" runat="server" ControlToValidate="TbPassword" Display="Dynamic" ErrorMessage="*" />
<asp:CustomValidator ID="PasswordCustomValidator" runat="server" />
<asp:Label ID="Label14" runat="server" />
<asp:TextBox ID="tbDescription" runat="server" />
<asp:Label ID="Label5" runat="server" />
<asp:TextBox ID="tbEmailText" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbEmailText" Display="Dynamic" ErrorMessage="*" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbEmailText" Display="Dynamic" ErrorMessage="*" />
<asp:Label ID="Label6" runat="server" />
<uc:BooleanEditControl ID="IsApproved" runat="server" />
<c1:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
<c1:IMButton ID="btnCancel" runat="server" />
