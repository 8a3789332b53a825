<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.PickListAddShipments" %>
<asp:RadioButton ID="createNewOption" runat="server" GroupName="PickListOption" Checked="true" />
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:TextBox ID="listName" runat="server" />
<asp:RadioButton ID="addToExistingOption" runat="server" GroupName="PickListOption" />
<asp:Label ID="Label3" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:DropDownList ID="list" runat="server" />
<asp:CustomValidator ID="listNameValidator" runat="server" OnServerValidate="listNameCheck" />
