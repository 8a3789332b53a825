<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="EPiServer.Business.Commerce.UI.Models.Overview" %>
<% Summary summary = (Summary)Model; %>
<div class="epi-overviewGadget">
    <div>Entries: <%= summary.EntriesCount %></div>
    <div>Nodes: <%= summary.NodesCount %></div>
    <div>Orders: <%= summary.OrdersCount %></div>
    <div>Customers: <%= summary.CustomerCount %></div>
    <div>Promotions: <%= summary.PromotionCount %></div>
    <div>Refresh interval: <%= ViewData["RefreshInterval"] %></div>
</div>
