<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Catalog.Tabs.ProductPricingEditTab" %>
<%@ Register TagPrefix="c1" Namespace="ComponentArt.Web.UI" Assembly="ComponentArt.Web.UI" %>
<%@ Register TagPrefix="c2" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<c1:Grid ID="SalePricesGrid" runat="server" />
<c1:ClientTemplate ID="EditTemplate" runat="server" />
<c1:ClientTemplate ID="LoadingFeedbackTemplate" runat="server" />
<c2:DialogControl ID="SalePriceEditDialog" runat="server" />
