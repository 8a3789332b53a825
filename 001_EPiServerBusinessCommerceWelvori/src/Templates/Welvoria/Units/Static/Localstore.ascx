<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.LocalStore" %>
<%@ Register TagPrefix="EPiServer" Namespace="EPiServer.Web.WebControls" Assembly="EPiServer" %>
<div class="enoLocalStore">
    <h3><%: LocalStoreTitle %></h3>
    <EPiServer:Property ID="LocalStoreContent" runat="server" PropertyName="LocalStoreContent" />
</div>
