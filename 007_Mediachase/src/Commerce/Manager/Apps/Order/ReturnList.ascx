<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.ReturnList" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<c1:CalretecListViewControl ID="MyListView" runat="server" AppId="Order" ViewId="Return-List" />
