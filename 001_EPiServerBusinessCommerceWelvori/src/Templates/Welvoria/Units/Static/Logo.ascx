<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.Logo" %>
<%@ Register TagPrefix="EPiServer" Namespace="EPiServer.Web.WebControls" Assembly="EPiServer" %>
<div class="enoLogo"><EPiServer:Property ID="LogoImage" runat="server" PropertyName="LogoUrl" /></div>
