<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Order.Shipping.ShippingMethods" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Order" ViewId="ShippingMethods-List" MainUpdatePanel-UpdateMode="Conditional" />
