<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="EPiServer.Business.Commerce.UI.Models.OrderGadget" %>
<% Sales sales = ((OrderModel)Model).Sales; %>
<table class="epi-orderGadget-sales">
    <tr><th>Currency</th><th>Gross sales</th><th>Net sales</th></tr>
    <% foreach (DataRow row in ((DataTable)sales.SalesSource.Value).Rows) { %>
    <tr><td><%= Html.Encode(row["BillingCurrency"]) %></td><td><%= Convert.ToDecimal(row["GrossSales"]).ToString("0.00") %></td><td><%= Convert.ToDecimal(row["NetSales"]).ToString("0.00") %></td></tr>
    <% } %>
</table>
<table class="epi-orderGadget-monthly">
    <tr><th>Month</th><th>Currency</th><th>Gross sales</th><th>Net sales</th></tr>
    <% foreach (DataRow row in ((DataTable)sales.SalesMonthlySource.Value).Rows) { %>
    <tr><td><%= row["Month"] %></td><td><%= Html.Encode(row["BillingCurrency"]) %></td><td><%= Convert.ToDecimal(row["GrossSales"]).ToString("0.00") %></td><td><%= Convert.ToDecimal(row["NetSales"]).ToString("0.00") %></td></tr>
    <% } %>
</table>
<table class="epi-orderGadget-orders">
    <tr><th>Orders today</th><th>This week</th><th>This month</th><th>This year</th><th>All</th></tr>
    <tr><td><%= sales.NumberOfOrdersToday %></td><td><%= sales.NumberOfOrdersThisWeek %></td><td><%= sales.NumberOfOrdersThisMonth %></td><td><%= sales.NumberOfOrdersThisYear %></td><td><%= sales.NumberOfOrdersAll %></td></tr>
</table>
<div class="epi-orderGadget-time">Updated <%= DateTime.Now.ToString("HH:mm:ss") %></div>
