<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.RolesList" %>
<asp:Literal ID="Literal1" runat="server" Visible="false" />
