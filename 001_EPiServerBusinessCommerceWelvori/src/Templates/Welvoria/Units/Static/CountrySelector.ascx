<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.MarketPicker" %>
<asp:DropDownList ID="MarketList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="MarketList_SelectedIndexChanged" />
