<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Reporting.ReportViewer" %>
<%@ Register TagPrefix="reporting" TagName="ReportViewerContent" Src="~/Apps/Reporting/ReportViewerContent.ascx" %>
<asp:PlaceHolder ID="ReportFilter" runat="server" />
<reporting:ReportViewerContent ID="ReportViewerContent1" runat="server" />
