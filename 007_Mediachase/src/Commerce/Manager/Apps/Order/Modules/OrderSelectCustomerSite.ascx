<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderSelectCustomerSite" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Ibn.Web.UI.MetaUIEntity.Modules" Assembly="Mediachase.Commerce.Manager" %>
<div id="mainDiv" runat="server"></div>
<table id="MainOrderInfoTable" runat="server"></table>
<asp:Literal ID="Literal1" runat="server" />
<asp:Literal ID="Literal2" runat="server" />
<c1:EntityDropDown ID="refObjects" runat="server" />
<asp:Label ID="lblCustomer" runat="server" />
<asp:CustomValidator ID="ctrlValidator" runat="server" />
