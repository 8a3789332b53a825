<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Ibn.Web.UI.MetaDataBase.Primitives.File_Manage" %>
<table>
	<tr><td><asp:Literal ID="Literal1" runat="server" Text="File name pattern:" /></td><td><asp:TextBox ID="txtRegexPattern" runat="server" /></td></tr>
</table>
