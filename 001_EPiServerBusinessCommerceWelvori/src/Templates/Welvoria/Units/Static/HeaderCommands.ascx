<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.HeaderCommands" %>
<%@ Register TagPrefix="Welvoria" TagName="MarketPicker" Src="CountrySelector.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="LanguagePicker" Src="LanguagePicker.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="CurrencyPicker" Src="CurrencyPicker.ascx" %>
<div class="enoHeaderCommands">
    <asp:LoginView ID="LoginViewControl" runat="server">
        <AnonymousTemplate>
            <% if (ShowLogin) { %><a href="<%: LoginPath %>">Log in</a><% } %>
            <a href="<%: CreateAccountPath %>">Create account</a>
        </AnonymousTemplate>
        <LoggedInTemplate>
            <%= ContactName %>
            <asp:LoginStatus ID="LogoutStatus" runat="server" LogoutAction="Redirect" OnLoggedOut="LoggedOut_Handler" />
        </LoggedInTemplate>
    </asp:LoginView>
    <Welvoria:MarketPicker ID="marketPicker" runat="server" />
    <Welvoria:LanguagePicker ID="languagePicker" runat="server" />
    <Welvoria:CurrencyPicker ID="currencyPicker" runat="server" />
</div>
