<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Markets.Market.MarketList" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<console:CalretecListViewControl ID="MarketsListView" runat="server" AppId="Markets" ViewId="MarketList" MainUpdatePanel-UpdateMode="Conditional" />
