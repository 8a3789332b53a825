<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="System.Web.Mvc" %>
<%@ Import Namespace="System.Web.Mvc.Html" %>
<%@ Import Namespace="EPiServer.Business.Commerce.UI.Models.CmoGadget" %>
<%-- A campaign monitor's fields, which the gadget's add and edit views post. --%>
<%= Html.ValidationSummary() %>
<div><label>Name <%= Html.TextBox("Name") %></label></div>
<div><label>Code <%= Html.TextBox("Code") %></label> <label><%= Html.CheckBox("IsCategory") %> Category</label></div>
<div><label>Type <%= Html.DropDownList("Type", new SelectList(Enum.GetNames(typeof(CommerceMonitorType)))) %></label></div>
<div><label>Application key <%= Html.TextBox("ApplicationKey") %></label></div>
<div><label>Url <%= Html.TextBox("Url") %></label></div>
