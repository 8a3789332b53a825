<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.PaymentPlanView" %>
<%@ Register TagPrefix="uc" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<uc:BlockHeaderLight ID="bhl" runat="server" />
<asp:Label ID="lblStatusText" runat="server" />
<asp:Label ID="lblStatus" runat="server" />
<asp:Label ID="lblCurrencyText" runat="server" />
<asp:Label ID="lblCurrency" runat="server" />
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="lblCustomer" runat="server" />
