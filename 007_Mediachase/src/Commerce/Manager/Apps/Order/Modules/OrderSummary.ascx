<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderSummary" %>
<asp:Label ID="InfoLabel" runat="server" />
<asp:Label ID="OrderGroupIdLabel" runat="server" />
<asp:Label ID="OrderIdLabel" runat="server" />
<asp:Label ID="CustomerLabel" runat="server" />
<asp:Label ID="CustomerEmail" runat="server" />
<asp:Label ID="CustomerPhone" runat="server" />
<asp:DataGrid ID="MainGrid" runat="server" />
<div id="PaymentsHeader" runat="server"></div>
<asp:DataGrid ID="PaymentsGrid" runat="server" />
<div id="ReturnHeader" runat="server"></div>
<asp:DataGrid ID="ReturnGrid" runat="server" />
<asp:Button ID="CancelButton" runat="server" Text="Cancel button" />
