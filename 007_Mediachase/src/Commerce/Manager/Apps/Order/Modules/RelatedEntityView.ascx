<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.RelatedEntityView" %>
<%@ Register TagPrefix="order" TagName="RelatedEntityGrid" Src="~/Apps/Order/Modules/RelatedEntityGrid.ascx" %>
<table><tr><td id="tdGrid" runat="server"><order:RelatedEntityGrid ID="MyListView" runat="server" /></td></tr></table>
