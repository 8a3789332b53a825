<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.SideMenuControl" %>
<asp:SiteMapDataSource ID="MenuDataSource" runat="server" ShowStartingNode="false" />
<asp:ListView ID="MenuListView" runat="server">
    <LayoutTemplate><ul class="enoSideMenu"><li id="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
    <ItemTemplate><li><a href="<%# HttpUtility.HtmlEncode(Eval("NavigateUrl")) %>"><%# HttpUtility.HtmlEncode(Eval("Text")) %></a></li></ItemTemplate>
    <SelectedItemTemplate><li class="enoSelected"><a href="<%# HttpUtility.HtmlEncode(Eval("NavigateUrl")) %>"><%# HttpUtility.HtmlEncode(Eval("Text")) %></a></li></SelectedItemTemplate>
</asp:ListView>
