<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.CalretecListViewControlWithoutDockTop" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="c2" Namespace="Mediachase.Web.Console.Controls" Assembly="Mediachase.Web.Console" %>
<%@ Register TagPrefix="c3" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:UpdatePanel ID="panelToolbar" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<table id="topTable" runat="server"></table>
<c1:MetaToolbar ID="MetaToolbar1" runat="server" />
<asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate></ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="panelMainListView" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<c2:CalretecListView ID="MainListView" runat="server" />
<c3:GridViewHeaderExtender ID="gvHeaderExtender" runat="server" TargetControlID="MainListView" />
<table id="emptyTable" runat="server"></table>
