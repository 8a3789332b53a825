<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.OrderStatusTemplate" %>
<asp:Label ID="label1" runat="server" />
<div id="divAdditionalStatus" runat="server"></div>
<asp:Label ID="label2" runat="server" />
