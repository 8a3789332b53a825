<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Primitives.Reference_Edit_Contact_PreferredShippingAddressId" %>
<asp:DropDownList ID="ddlAddress" runat="server" />
