<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.NavigatorBlock" %>
<div id="FooterContainer" runat="server" class="enoFooterNavigator"></div>
