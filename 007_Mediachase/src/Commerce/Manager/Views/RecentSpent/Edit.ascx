<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Web.Mvc" %>
<%@ Import Namespace="System.Web.Mvc.Html" %>
<% string container = (string)ViewData["NamingContainer"]; %>
<form method="post" action="<%= Url.Action("Edit") %>">
    <%= Html.Hidden("namingContainer", container) %>
    <label>Spent at least <%= Html.TextBox("total", ViewData[container + "Total"]) %></label>
    <%= Html.DropDownList("currency", (IEnumerable<SelectListItem>)ViewData[container + "Currencies"]) %>
    <label>within days <%= Html.TextBox("days", ViewData[container + "Days"]) %></label>
    <input type="submit" value="Save" />
</form>
