<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.PickLists" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="c2" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<c1:McLayout ID="MainLayout" runat="server">
<c1:McDock ID="DockLeft" runat="server" />
<c1:McDock ID="DockRight" runat="server" />
<c1:McDock ID="DockTop" runat="server" />
<asp:Label ID="WarehouseLabel" runat="server" />
<asp:DropDownList ID="Warehouse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WarehouseChanged" />
<c1:McDock ID="DockBottom" runat="server" />
<%-- The list's columns are those of the view PickList-List, which loads this control. --%>
<c2:CalretecListViewControl ID="MyListView" runat="server" AppId="Order" ViewId="PickList-List" />
</c1:McLayout>
