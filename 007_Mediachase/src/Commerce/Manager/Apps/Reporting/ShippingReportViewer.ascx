<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Reporting.ShippingReportViewer" %>
<%@ Register TagPrefix="c1" Namespace="Microsoft.Reporting.WebForms" Assembly="Microsoft.ReportViewer.WebForms" %>
<c1:ReportViewer ID="MyReportViewer" runat="server" />
