<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.AddressEdit" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Label ID="Messages" runat="server" />
<asp:Literal ID="AddressTypeLabel" runat="server" />
<asp:DataGrid ID="grdMain" runat="server" />
<asp:CustomValidator ID="AddressTypeValidator" runat="server" OnServerValidate="AddressTypeValidator_ServerValidate" />
<asp:Literal ID="Literal1" runat="server" />
<asp:TextBox ID="Line1Text" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Line1Text" Display="Dynamic" ErrorMessage="*" />
<asp:Literal ID="Literal2" runat="server" />
<asp:TextBox ID="Line2Text" runat="server" />
<asp:Literal ID="Literal4" runat="server" />
<asp:TextBox ID="CityText" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="CityText" Display="Dynamic" ErrorMessage="*" />
<asp:Literal ID="Literal3" runat="server" />
<asp:TextBox ID="NameText" runat="server" />
<asp:RequiredFieldValidator ID="NameTextValidator" runat="server" ControlToValidate="NameText" Display="Dynamic" ErrorMessage="*" />
<asp:Literal ID="Literal6" runat="server" />
<asp:DropDownList ID="CountryList" runat="server" OnSelectedIndexChanged="CountryList_SelectedIndexChanged" />
<asp:Literal ID="Literal5" runat="server" />
<asp:TextBox ID="FirstNameText" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="FirstNameText" Display="Dynamic" ErrorMessage="*" />
<asp:Literal ID="Literal8" runat="server" />
<asp:DropDownList ID="StateList" runat="server" />
<asp:TextBox ID="StateText" runat="server" />
<asp:Literal ID="Literal7" runat="server" />
<asp:TextBox ID="LastNameText" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="LastNameText" Display="Dynamic" ErrorMessage="*" />
<asp:Literal ID="Literal10" runat="server" />
<asp:TextBox ID="PostalCodeText" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="PostalCodeText" Display="Dynamic" ErrorMessage="*" />
<asp:Literal ID="Literal9" runat="server" />
<asp:TextBox ID="DayPhoneText" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="DayPhoneText" Display="Dynamic" ErrorMessage="*" />
<asp:Literal ID="Literal13" runat="server" />
<asp:TextBox ID="RegionCodeText" runat="server" />
<asp:Literal ID="Literal11" runat="server" />
<asp:TextBox ID="EveningPhoneText" runat="server" />
<asp:Literal ID="Literal14" runat="server" />
<asp:TextBox ID="RegionnameText" runat="server" />
<asp:Literal ID="Literal12" runat="server" />
<asp:TextBox ID="EmailText" runat="server" />
<asp:RegularExpressionValidator ID="EmailText_RegEx" runat="server" ControlToValidate="EmailText" Display="Dynamic" ErrorMessage="*" />
<c1:IMButton ID="SaveButton" runat="server" OnServerClick="SaveButton_ServerClick" />
<c1:IMButton ID="CancelButton" runat="server" />
