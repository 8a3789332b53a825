<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ShippingInformation" %>
<%@ Register TagPrefix="uc" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<uc:BlockHeaderLight ID="bhl" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:Literal ID="lblShipAddress" runat="server" />
<asp:Button ID="btnEditAddress" runat="server" Text="Edit address" />
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="lblShipMethod" runat="server" />
<asp:Button ID="btnEditShippingMethod" runat="server" Text="Edit shipping method" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="lblShipWarehouse" runat="server" />
