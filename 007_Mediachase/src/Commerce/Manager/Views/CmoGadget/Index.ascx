<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="System.Web.Mvc.Html" %>
<%@ Import Namespace="EPiServer.Business.Commerce.UI.Models.CmoGadget" %>
<% var rows = ((EPiServer.Business.Commerce.UI.Models.CmoGadget.ViewData)Model).TableRows; %>
<form method="post" action="<%= Url.Action("Delete", new { gadgetId = Request["gadgetId"] }) %>">
    <%= Html.AntiForgeryToken() %>
    <table>
        <tr><th></th><th>Name</th><th>Code</th><th>Category</th><th>Type</th><th>Application key</th><th>Url</th></tr>
        <% for (int i = 0; i < rows.Count; i++) { MonitorData monitor = rows[i]; %>
        <tr>
            <td><%= Html.Hidden("TableRows[" + i + "].Id", monitor.Id) %><%= Html.CheckBox("TableRows[" + i + "].IsSelected", false) %></td>
            <td><a href="<%= Url.Action("Edit", new { gadgetId = Request["gadgetId"], monitorId = monitor.Id }) %>"><%= Html.Encode(monitor.Name) %></a></td>
            <td><%= Html.Encode(monitor.Code) %></td>
            <td><%= monitor.IsCategory %></td>
            <td><%= monitor.Type %></td>
            <td><%= Html.Encode(monitor.ApplicationKey) %></td>
            <td><%= Html.Encode(monitor.Url) %></td>
        </tr>
        <% } %>
    </table>
    <input type="submit" value="Delete" />
    <a href="<%= Url.Action("Add", new { gadgetId = Request["gadgetId"] }) %>">Add</a>
</form>
