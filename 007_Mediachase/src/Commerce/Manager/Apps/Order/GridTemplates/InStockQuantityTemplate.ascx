<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.InStockQuantityTemplate" %>
<asp:Literal ID="InStockQuantityLiteral" runat="server" />
