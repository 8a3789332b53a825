<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Assembly Name="System.Web.Mvc, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<%@ Import Namespace="EPiServer.Business.Commerce.UI.Models.OrderGadget" %>
<%-- The gadget's script (OrderGadget.js) loads ShowReport into the report box every update interval (seconds). --%>
<div class="epi-orderGadget" data-update-interval="<%= ((Settings)Model).UpdateInterval %>">Update interval: <%= ((Settings)Model).UpdateInterval %>
    <div class="epi-orderGadget-report"></div>
</div>
