<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="System.Web.Mvc.Html" %>
<form method="post" action="<%= Url.Action("StoreConfiguration", new { gadgetId = Request["gadgetId"] }) %>">
    <%= Html.AntiForgeryToken() %>
    <%= Html.ValidationSummary() %>
    <label>Update interval (seconds) <%= Html.TextBox("UpdateInterval") %></label>
    <input type="submit" value="Save" />
</form>
