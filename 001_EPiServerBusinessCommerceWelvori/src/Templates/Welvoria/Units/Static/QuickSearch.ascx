<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.QuickSearch" %>
<asp:Panel ID="SearchPanel" runat="server" DefaultButton="SearchSubmitButton" CssClass="enoQuickSearch">
    <asp:DropDownList ID="PopularSearches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="PopularSearches_SelectedIndexChanged" />
    <asp:TextBox ID="SearchText" runat="server" />
    <asp:Button ID="SearchSubmitButton" runat="server" Text="Search" OnClick="SearchSubmitButton_Click" />
</asp:Panel>
