<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Catalog.CurrenciesList" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Catalog" ViewId="CurrenciesList" />
