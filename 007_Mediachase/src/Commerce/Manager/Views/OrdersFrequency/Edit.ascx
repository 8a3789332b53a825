<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="System.Web.Mvc.Html" %>
<% string container = (string)ViewData["NamingContainer"]; %>
<form method="post" action="<%= Url.Action("Edit") %>">
    <%= Html.Hidden("namingContainer", container) %>
    <label>Orders <%= Html.TextBox("times", ViewData[container + "OrderTimes"]) %></label>
    <label>within days <%= Html.TextBox("days", ViewData[container + "NumberOfDays"]) %></label>
    <input type="submit" value="Save" />
</form>
