<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.AddressEdit" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%-- The address dialog (view Address-Edit): a contact's new address (ContactId) or the address of ObjectId. The type grid's
     first cell holds the address type's handle, its second the type's check box. --%>
<asp:Label ID="Messages" runat="server" Visible="false" />
<table>
<tr><td><asp:Literal ID="AddressTypeLabel" runat="server" Text="Address type:" /></td><td>
	<asp:DataGrid ID="grdMain" runat="server" AutoGenerateColumns="false" ShowHeader="false" GridLines="None">
		<Columns>
			<asp:BoundColumn DataField="Id" Visible="false" />
			<asp:TemplateColumn><ItemTemplate><asp:CheckBox ID="TypeCheck" runat="server" /></ItemTemplate></asp:TemplateColumn>
			<asp:BoundColumn DataField="Name" />
		</Columns>
	</asp:DataGrid>
	<asp:CustomValidator ID="AddressTypeValidator" runat="server" OnServerValidate="AddressTypeValidator_ServerValidate" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td><asp:Literal ID="Literal3" runat="server" Text="Name:" /></td><td><asp:TextBox ID="NameText" runat="server" />
	<asp:RequiredFieldValidator ID="NameTextValidator" runat="server" ControlToValidate="NameText" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td><asp:Literal ID="Literal5" runat="server" Text="First name:" /></td><td><asp:TextBox ID="FirstNameText" runat="server" />
	<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="FirstNameText" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td><asp:Literal ID="Literal7" runat="server" Text="Last name:" /></td><td><asp:TextBox ID="LastNameText" runat="server" />
	<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="LastNameText" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td><asp:Literal ID="Literal1" runat="server" Text="Line 1:" /></td><td><asp:TextBox ID="Line1Text" runat="server" />
	<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Line1Text" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td><asp:Literal ID="Literal2" runat="server" Text="Line 2:" /></td><td><asp:TextBox ID="Line2Text" runat="server" /></td></tr>
<tr><td><asp:Literal ID="Literal4" runat="server" Text="City:" /></td><td><asp:TextBox ID="CityText" runat="server" />
	<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="CityText" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td><asp:Literal ID="Literal6" runat="server" Text="Country:" /></td><td><asp:DropDownList ID="CountryList" runat="server" DataTextField="Name" DataValueField="Code" AutoPostBack="true" OnSelectedIndexChanged="CountryList_SelectedIndexChanged" /></td></tr>
<tr><td><asp:Literal ID="Literal8" runat="server" Text="State:" /></td><td><asp:DropDownList ID="StateList" runat="server" DataTextField="Name" DataValueField="Name" /><asp:TextBox ID="StateText" runat="server" /></td></tr>
<tr><td><asp:Literal ID="Literal10" runat="server" Text="Postal code:" /></td><td><asp:TextBox ID="PostalCodeText" runat="server" />
	<asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="PostalCodeText" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td><asp:Literal ID="Literal13" runat="server" Text="Region code:" /></td><td><asp:TextBox ID="RegionCodeText" runat="server" /></td></tr>
<tr><td><asp:Literal ID="Literal14" runat="server" Text="Region name:" /></td><td><asp:TextBox ID="RegionnameText" runat="server" /></td></tr>
<tr><td><asp:Literal ID="Literal9" runat="server" Text="Daytime phone:" /></td><td><asp:TextBox ID="DayPhoneText" runat="server" />
	<asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="DayPhoneText" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td><asp:Literal ID="Literal11" runat="server" Text="Evening phone:" /></td><td><asp:TextBox ID="EveningPhoneText" runat="server" /></td></tr>
<tr><td><asp:Literal ID="Literal12" runat="server" Text="E-mail:" /></td><td><asp:TextBox ID="EmailText" runat="server" />
	<asp:RegularExpressionValidator ID="EmailText_RegEx" runat="server" ControlToValidate="EmailText" ValidationExpression="[^@\s]+@[^@\s]+\.[^@\s]+" Display="Dynamic" ErrorMessage="*" /></td></tr>
</table>
<c1:IMButton ID="SaveButton" runat="server" OnServerClick="SaveButton_ServerClick" />
<c1:IMButton ID="CancelButton" runat="server" />
