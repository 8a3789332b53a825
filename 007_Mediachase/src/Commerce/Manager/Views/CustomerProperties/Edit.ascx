<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Web.Mvc" %>
<%@ Import Namespace="System.Web.Mvc.Html" %>
<% string container = (string)ViewData["NamingContainer"];
   var none = new SelectListItem[0]; %>
<%-- Each property's field is named after the property; the form posts the chosen property and its field's value (a
     birth date range as "from|to"). --%>
<form method="post" action="<%= Url.Action("Edit") %>"
    onsubmit="var p = this.propertyName.value; this.propertyValue.value = p == 'birthdate' ? this.fromdate.value + '|' + this.todate.value : this[p].value;">
    <%= Html.Hidden("namingContainer", container) %>
    <%= Html.Hidden("propertyValue", "") %>
    <div><%= Html.DropDownList("propertyName", (IEnumerable<SelectListItem>)ViewData[container + "PropertyName"] ?? none) %></div>
    <div><label>Born from <%= Html.TextBox("fromdate", ViewData[container + "FromDate"]) %></label>
        <label>to <%= Html.TextBox("todate", ViewData[container + "ToDate"]) %></label></div>
    <div><label>Customer group <%= Html.DropDownList("customergroup", (IEnumerable<SelectListItem>)ViewData[container + "CustomerGroup"] ?? none) %></label></div>
    <div><label>Registration source <%= Html.TextBox("registrationsource", ViewData[container + "RegistrationSource"]) %></label></div>
    <div><label>Country <%= Html.DropDownList("country", (IEnumerable<SelectListItem>)ViewData[container + "Country"] ?? none) %></label></div>
    <div><label>Region <%= Html.TextBox("region", ViewData[container + "Region"]) %></label></div>
    <div><label>Postal code <%= Html.TextBox("addresspostalcode", ViewData[container + "AddressPostalCode"]) %></label></div>
    <div><label>State <%= Html.DropDownList("state", (IEnumerable<SelectListItem>)ViewData[container + "State"] ?? none) %></label></div>
    <input type="submit" value="Save" />
</form>
