<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.FooterExternalPageList" %>
<asp:Repeater ID="PageList" runat="server">
    <HeaderTemplate><ul class="enoFooterExternal"></HeaderTemplate>
    <ItemTemplate><li><a href="<%# HttpUtility.HtmlEncode(Eval("LinkURL")) %>"><%# HttpUtility.HtmlEncode(Eval("PageName")) %></a></li></ItemTemplate>
    <FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
