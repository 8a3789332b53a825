<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.MembershipAccountChangePassword" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<table><tr id="TrChangePasswordForced" runat="server"><td></td></tr></table>
<asp:Label ID="label1" runat="server" />
<asp:Label ID="LabelPassword" runat="server" />
<asp:TextBox ID="TbUserName" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:TextBox ID="TbNewPassword" runat="server" />
<asp:Label ID="PasswordChangeDescription" runat="server" />
<asp:CustomValidator ID="PasswordCustomValidator" runat="server" />
<c1:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
<c1:IMButton ID="btnCancel" runat="server" />
<table><tr id="TrChangePassword" runat="server"><td></td></tr></table>
<asp:ChangePassword ID="aspChangePassword" runat="server" />
