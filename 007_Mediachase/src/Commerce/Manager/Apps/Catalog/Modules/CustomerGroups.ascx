<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Catalog.Modules.CustomerGroups" %>
<asp:DropDownList ID="CustomerGroupList" runat="server" />
