<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ReturnOrderDetails" %>
<%@ Register TagPrefix="uc" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<%@ Register TagPrefix="uc" TagName="ButtonsHolder" Src="~/Apps/Core/Controls/ButtonsHolder.ascx" %>
<h4>Return</h4>
<table>
<tr><td><asp:Label ID="Label4" runat="server" Text="Created:" /></td><td><asp:Label ID="lblCreateDateTime" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label1" runat="server" Text="Created by:" /></td><td><asp:Label ID="lblCreatedBy" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label10" runat="server" Text="Status:" /></td><td><asp:Label ID="lblStatus" runat="server" /></td></tr>
<tr><td>Items total:</td><td><asp:Label ID="lblItemsTotal" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label3" runat="server" Text="Discount total:" /></td><td><asp:Label ID="lblDiscountTotal" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label11" runat="server" Text="Return total:" /></td><td><asp:Label ID="lblReturnTotal" runat="server" /></td></tr>
<tr><td><asp:Label ID="Label2" runat="server" Text="Notes:" /></td><td><asp:Label ID="lblNotes" runat="server" /></td></tr>
</table>
<uc:BlockHeaderLight ID="bh2" runat="server" />
<uc:ButtonsHolder ID="ReturnsButtonsHolder" runat="server" />
<uc:BlockHeaderLight ID="BlockHeaderLight1" runat="server" />
<uc:ButtonsHolder ID="ExchangeButtonsHolder" runat="server" />
