<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Reporting.Filters.SalesFilter" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<asp:Literal ID="Literal1" runat="server" Text="From" /> <console:CalendarDatePicker ID="StartDate" runat="server" />
<asp:Literal ID="Literal2" runat="server" Text="To" /> <console:CalendarDatePicker ID="EndDate" runat="server" />
<asp:Literal ID="Literal3" runat="server" Text="Group by" />
<asp:DropDownList ID="GroupBy" runat="server">
	<asp:ListItem Value="Day" Text="Day" />
	<asp:ListItem Value="Month" Text="Month" />
	<asp:ListItem Value="Year" Text="Year" />
</asp:DropDownList>
<asp:Button ID="btnSearch" runat="server" Text="Apply" />
