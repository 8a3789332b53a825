<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.RoleAssignmentEdit" %>
<%@ Register TagPrefix="uc" TagName="RoleFilter" Src="~/Apps/Customer/Modules/RoleFilter.ascx" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Ibn.Web.UI.MetaUIEntity.Modules" Assembly="Mediachase.Commerce.Manager" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<asp:Literal ID="Literal1" runat="server" />
<uc:RoleFilter ID="uc1SecurityRoleFilter" runat="server" />
<asp:Literal ID="Literal4" runat="server" />
<asp:CheckBox ID="chkbOnlyForOwner" runat="server" />
<asp:Literal ID="Literal3" runat="server" />
<c1:EntityDropDown ID="refObjects" runat="server" />
<asp:Button ID="RefreshButton" runat="server" Text="Refresh button" OnClick="RefreshButton_Click" />
<table><tr id="CheckModeRow" runat="server"><td></td></tr></table>
<asp:Literal ID="Literal2" runat="server" />
<asp:DropDownList ID="ddlCheckMode" runat="server" />
<asp:Button ID="btnSave" runat="server" Text="Save" />
<asp:Button ID="CancelButton" runat="server" Text="Cancel button" OnClick="CancelButton_Click" />
