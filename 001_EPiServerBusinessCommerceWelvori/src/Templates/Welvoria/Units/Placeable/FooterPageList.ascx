<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.FooterPageList" %>
<div class="enoFooterBlock">
    <h4><asp:Literal ID="Heading" runat="server" /></h4>
    <asp:Repeater ID="PageList" runat="server">
        <HeaderTemplate><ul></HeaderTemplate>
        <ItemTemplate><li><a href="<%# HttpUtility.HtmlEncode(Eval("LinkURL")) %>"><%# HttpUtility.HtmlEncode(Eval("PageName")) %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</div>
