<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Ibn.Web.UI.MetaDataBase.Primitives.FloatPercent_Manage" %>
<table>
	<tr><td><asp:Literal ID="Literal1" runat="server" Text="Minimum value:" /></td><td><asp:TextBox ID="txtMinValue" runat="server" />
		<asp:RequiredFieldValidator ID="rfvMinValue" runat="server" ControlToValidate="txtMinValue" Display="Dynamic" Text="*" /></td></tr>
	<tr><td><asp:Literal ID="Literal2" runat="server" Text="Maximum value:" /></td><td><asp:TextBox ID="txtMaxValue" runat="server" />
		<asp:RequiredFieldValidator ID="rfvMaxValue" runat="server" ControlToValidate="txtMaxValue" Display="Dynamic" Text="*" />
		<asp:CompareValidator ID="cvMaxValue" runat="server" ControlToValidate="txtMaxValue" ControlToCompare="txtMinValue" Operator="GreaterThanEqual" Type="Double" Display="Dynamic" Text="*" /></td></tr>
	<tr><td><asp:Literal ID="Literal3" runat="server" Text="Default value:" /></td><td><asp:TextBox ID="txtDefaultValue" runat="server" />
		<asp:CompareValidator ID="cvDefaultValueMin" runat="server" ControlToValidate="txtDefaultValue" ControlToCompare="txtMinValue" Operator="GreaterThanEqual" Type="Double" Display="Dynamic" Text="*" />
		<asp:CompareValidator ID="cvDefaultValueMax" runat="server" ControlToValidate="txtDefaultValue" ControlToCompare="txtMaxValue" Operator="LessThanEqual" Type="Double" Display="Dynamic" Text="*" /></td></tr>
</table>
