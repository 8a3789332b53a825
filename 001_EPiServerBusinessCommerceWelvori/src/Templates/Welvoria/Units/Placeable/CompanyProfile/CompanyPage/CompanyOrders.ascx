<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile.CompanyPage.CompanyOrders" %>
<div class="enoCompanyOrders" data-service="<%: ServicePath %>" data-detail="<%: LinkToCompanyOrderDetailPage %>" data-pagesize="<%= ItemPerPage %>"></div>
