<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.EntryQuantityControl" %>
<asp:TextBox ID="QuantityText" runat="server" />
