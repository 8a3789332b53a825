<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderNoteEdit" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<asp:UpdatePanel ID="MainContentPanel" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Label ID="Label1" runat="server" />
<asp:TextBox ID="tbNoteTitle" runat="server" />
<asp:RequiredFieldValidator ID="NoteTitleRequired" runat="server" ControlToValidate="tbNoteTitle" Display="Dynamic" ErrorMessage="*" />
<asp:Label ID="Label2" runat="server" />
<asp:TextBox ID="tbNoteText" runat="server" />
<table><tr id="CreatorRow" runat="server"><td></td></tr></table>
<asp:Label ID="Label7" runat="server" />
<asp:Label ID="CreatedByLabel" runat="server" />
<table><tr id="CreateDateRow" runat="server"><td></td></tr></table>
<asp:Label ID="Label8" runat="server" />
<asp:Label ID="CreateDateLabel" runat="server" />
