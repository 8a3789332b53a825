<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Core.MetaData.Admin.MetaFieldEditControl" %>
<table>
<tr><td>Name:</td><td><asp:TextBox ID="tbName" runat="server" /></td></tr>
<tr><td>Friendly name:</td><td><asp:TextBox ID="tbFriendlyName" runat="server" /></td></tr>
<tr><td>Description:</td><td><asp:TextBox ID="tbDescription" runat="server" /></td></tr>
<tr><td>Type:</td><td><asp:DropDownList ID="ddlDataType" runat="server" /></td></tr>
<tr><td>Length:</td><td><asp:TextBox ID="tbLength" runat="server" /></td></tr>
<tr><td>Allow nulls:</td><td><asp:CheckBox ID="chkAllowNulls" runat="server" /></td></tr>
</table>
<asp:Button ID="SaveButton" runat="server" Text="OK" OnClick="SaveButton_Click" />
