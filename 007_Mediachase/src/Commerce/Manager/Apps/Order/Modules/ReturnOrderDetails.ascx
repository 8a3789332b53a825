<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ReturnOrderDetails" %>
<%@ Register TagPrefix="uc" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<%@ Register TagPrefix="uc" TagName="ButtonsHolder" Src="~/Apps/Core/Controls/ButtonsHolder.ascx" %>
<asp:Label ID="Label4" runat="server" />
<asp:Label ID="lblCreateDateTime" runat="server" />
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="lblCreatedBy" runat="server" />
<asp:Label ID="Label10" runat="server" />
<asp:Label ID="lblStatus" runat="server" />
<asp:Label ID="lblItemsTotal" runat="server" />
<asp:Label ID="Label3" runat="server" />
<asp:Label ID="lblDiscountTotal" runat="server" />
<asp:Label ID="Label11" runat="server" />
<asp:Label ID="lblReturnTotal" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="lblNotes" runat="server" />
<uc:BlockHeaderLight ID="bh2" runat="server" />
<uc:ButtonsHolder ID="ReturnsButtonsHolder" runat="server" />
<uc:BlockHeaderLight ID="BlockHeaderLight1" runat="server" />
<uc:ButtonsHolder ID="ExchangeButtonsHolder" runat="server" />
