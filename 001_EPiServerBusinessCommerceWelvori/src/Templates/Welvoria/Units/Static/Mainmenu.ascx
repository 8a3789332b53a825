<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.MainMenu" %>
<%@ Register TagPrefix="Welvoria" TagName="QuickSearch" Src="QuickSearch.ascx" %>
<div class="enoMainMenu">
    <asp:Repeater ID="MenuContainer" runat="server" OnItemDataBound="Menu_OnItemDataBound">
        <HeaderTemplate><ul></HeaderTemplate>
        <ItemTemplate>
            <li id="PageItem" runat="server" class="enoMenuItem">
                <asp:HyperLink ID="lnkMainMenuItem" runat="server" NavigateUrl='<%# ((EPiServer.Core.PageData)Container.DataItem).LinkURL %>' Text='<%# HttpUtility.HtmlEncode(((EPiServer.Core.PageData)Container.DataItem).PageName) %>' />
                <div id="divSub" runat="server" visible="false" class="enoSubMenu">
                    <asp:Repeater ID="ColumnContainer" runat="server" OnItemDataBound="ColumnContainer_OnItemDataBound">
                        <ItemTemplate>
                            <div class="enoColumn">
                                <a href="<%# ((EPiServer.Core.PageData)Container.DataItem).LinkURL %>"><%# HttpUtility.HtmlEncode(((EPiServer.Core.PageData)Container.DataItem).PageName) %></a>
                                <asp:Repeater ID="ItemContainer" runat="server">
                                    <HeaderTemplate><ul></HeaderTemplate>
                                    <ItemTemplate><li><a href="<%# ((EPiServer.Core.PageData)Container.DataItem).LinkURL %>"><%# HttpUtility.HtmlEncode(((EPiServer.Core.PageData)Container.DataItem).PageName) %></a></li></ItemTemplate>
                                    <FooterTemplate></ul></FooterTemplate>
                                </asp:Repeater>
                            </div>
                        </ItemTemplate>
                    </asp:Repeater>
                </div>
            </li>
        </ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <Welvoria:QuickSearch ID="QuickSearch" runat="server" />
</div>
