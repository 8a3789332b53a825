<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="EPiServer.Business.Commerce.UI.Models.OrderGadget" %>
<div class="epi-orderGadget">Update interval: <%= ((Settings)Model).UpdateInterval %></div>
