<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderCreateContainer" %>
<%@ Register TagPrefix="order" Namespace="Mediachase.Commerce.Manager.Apps.Order.Modules" Assembly="Mediachase.Commerce.Manager" %>
<order:OrderCreate ID="OrderCreateMain1" runat="server" />
