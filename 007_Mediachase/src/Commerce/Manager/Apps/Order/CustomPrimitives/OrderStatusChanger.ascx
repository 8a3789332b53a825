<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives.OrderStatusChanger" %>
<%@ Register TagPrefix="uc" TagName="ButtonsHolder" Src="~/Apps/Core/Controls/ButtonsHolder.ascx" %>
<uc:ButtonsHolder ID="btnStatuses" runat="server" />
