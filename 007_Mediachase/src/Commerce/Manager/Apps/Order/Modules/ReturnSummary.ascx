<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ReturnSummary" %>
<asp:Label ID="InfoLabel" runat="server" />
<asp:Label ID="ReturnIdLabel" runat="server" />
<asp:Label ID="OrderIdLabel" runat="server" />
<asp:Label ID="CustomerLabel" runat="server" />
<asp:DataGrid ID="MainGrid" runat="server" />
<asp:TextBox ID="CommentsText" runat="server" />
<asp:Button ID="SaveButton" runat="server" Text="Save button" OnClick="SaveButton_Click" />
<asp:Button ID="CancelButton" runat="server" Text="Cancel button" />
