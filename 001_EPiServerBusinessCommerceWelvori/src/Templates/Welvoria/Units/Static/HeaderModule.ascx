<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.HeaderModule" %>
<%@ Register TagPrefix="Welvoria" TagName="Logo" Src="Logo.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="LocalStore" Src="Localstore.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="HeaderCommands" Src="HeaderCommands.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="Basket" Src="Basket.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="MainMenu" Src="Mainmenu.ascx" %>
<div class="enoHeader">
    <Welvoria:Logo ID="logo" runat="server" />
    <Welvoria:LocalStore ID="localStore" runat="server" />
    <Welvoria:HeaderCommands ID="headerCommands" runat="server" ShowLogin="true" />
    <Welvoria:Basket ID="basket" runat="server" />
    <Welvoria:MainMenu ID="MainMenu" runat="server" />
</div>
