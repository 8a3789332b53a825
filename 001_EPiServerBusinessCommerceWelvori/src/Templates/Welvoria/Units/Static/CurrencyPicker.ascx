<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.CurrencyPicker" %>
<asp:DropDownList ID="currencySelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="currencySelect_SelectedIndexChanged" />
<input type="hidden" id="hashTag" runat="server" />
