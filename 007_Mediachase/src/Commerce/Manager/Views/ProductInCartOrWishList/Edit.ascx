<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Web.Mvc" %>
<%@ Import Namespace="System.Web.Mvc.Html" %>
<% string container = (string)ViewData["NamingContainer"]; %>
<form method="post" action="<%= Url.Action("Edit") %>">
    <%= Html.Hidden("namingContainer", container) %>
    <div><%= Html.DropDownList("comparisonType", (IEnumerable<SelectListItem>)ViewData[container + "ComparisonType"]) %></div>
    <div><label>Product code <%= Html.TextBox("productName", ViewData[container + "ProductName"]) %></label></div>
    <div><label>Category <%= Html.DropDownList("category", (IEnumerable<SelectListItem>)ViewData[container + "Category"]) %></label></div>
    <div><label>Property <%= Html.TextBox("property", ViewData[container + "Property"]) %></label>
        <label>value <%= Html.TextBox("propertyValue", ViewData[container + "PropertyValue"]) %></label></div>
    <input type="submit" value="Save" />
</form>
