<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.Copyright" %>
<%@ Register TagPrefix="Welvoria" TagName="FooterLogo" Src="FooterLogo.ascx" %>
<div class="enoCopyright">
    <Welvoria:FooterLogo ID="footerLogo" runat="server" />
    <p><%: CopyrightText %></p>
</div>
