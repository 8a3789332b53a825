<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.PaymentInformation" %>
<h3><%: Header %></h3>
<asp:Repeater ID="Payments" runat="server">
    <ItemTemplate><p><%# HttpUtility.HtmlEncode(Eval("PaymentMethodName")) %> <%# HttpUtility.HtmlEncode(Eval("Amount")) %></p></ItemTemplate>
</asp:Repeater>
