<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.GridTemplates.CustomerLinkTemplate" %>
<asp:HyperLink ID="HyperLink1" runat="server" />
