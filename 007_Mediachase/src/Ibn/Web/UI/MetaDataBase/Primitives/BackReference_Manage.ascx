<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Ibn.Web.UI.MetaDataBase.Primitives.BackReference_Manage" %>
<table>
	<tr><td><asp:Literal ID="Literal1" runat="server" Text="Class:" /></td><td><asp:DropDownList ID="ddlClass" runat="server" /></td></tr>
</table>
