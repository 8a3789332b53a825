<%@ Control Language="C#" AutoEventWireup="true" Inherits="PathIdent.UI.Apps.Catalog.GridTemplates.NodeHyperlinkTemplate" %>
<asp:Image ID="Image2" runat="server" /><asp:HyperLink ID="HyperLink2" runat="server" />
