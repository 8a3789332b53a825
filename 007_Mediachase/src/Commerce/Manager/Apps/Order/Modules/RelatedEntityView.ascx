<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.RelatedEntityView" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Apps.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<table><tr><td id="tdGrid" runat="server"></td></tr></table>
<c1:CalretecGridCustomDataSource ID="MyListView" runat="server" />
