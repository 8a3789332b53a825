<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Catalog.Tabs.EditProductRelationTab" %>
<%@ Register TagPrefix="c1" Namespace="ComponentArt.Web.UI" Assembly="ComponentArt.Web.UI" %>
<c1:Grid ID="RelationsGrid" runat="server" />
<c1:ClientTemplate ID="EditTemplate" runat="server" />
<c1:ClientTemplate ID="EditCommandTemplate" runat="server" />
