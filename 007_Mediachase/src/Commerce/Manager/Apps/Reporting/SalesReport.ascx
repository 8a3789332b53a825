<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Reporting.SalesReport" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="rsweb" Namespace="Microsoft.Reporting.WebForms" Assembly="Microsoft.ReportViewer.WebForms" %>
<asp:Literal ID="Literal4" runat="server" Text="Market" /> <asp:DropDownList ID="MarketFilter" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="MarketId" />
<asp:Literal ID="Literal5" runat="server" Text="Currency" /> <asp:DropDownList ID="CurrencyFilter" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="CurrencyCode" />
<asp:Literal ID="Literal1" runat="server" Text="From" /> <console:CalendarDatePicker ID="StartDate" runat="server" />
<asp:Literal ID="Literal2" runat="server" Text="To" /> <console:CalendarDatePicker ID="EndDate" runat="server" />
<asp:Literal ID="Literal3" runat="server" Text="Group by" />
<asp:DropDownList ID="GroupBy" runat="server">
	<asp:ListItem Value="Day" Text="Day" />
	<asp:ListItem Value="Month" Text="Month" />
	<asp:ListItem Value="Year" Text="Year" />
</asp:DropDownList>
<asp:Button ID="btnSearch" runat="server" Text="Apply" OnClick="btnSearch_Click" />
<rsweb:ReportViewer ID="MyReportViewer" runat="server" OnBookmarkNavigation="MyReportViewer_BookmarkNavigation" />
