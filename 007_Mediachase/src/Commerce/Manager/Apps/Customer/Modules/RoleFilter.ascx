<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.RoleFilter" %>
<%@ Register TagPrefix="c1" Namespace="ComponentArt.Web.UI" Assembly="ComponentArt.Web.UI" %>
<c1:ComboBox ID="CbxRoleFilter" runat="server" />
<c1:ClientTemplate ID="itemTemplate" runat="server" />
