<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Primitives.Reference_Edit_Contact_PreferredBillingAddressId" %>
<asp:DropDownList ID="ddlAddress" runat="server" />
