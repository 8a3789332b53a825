<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.FooterModule" %>
<%@ Register TagPrefix="Welvoria" TagName="NavigatorBlock" Src="NavigatorBlock.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="Copyright" Src="Copyright.ascx" %>
<div class="enoFooter">
    <Welvoria:NavigatorBlock ID="footerNavigatorBlock" runat="server" />
    <Welvoria:Copyright ID="copyRight" runat="server" />
</div>
