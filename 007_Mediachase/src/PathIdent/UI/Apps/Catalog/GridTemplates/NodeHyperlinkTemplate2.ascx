<%@ Control Language="C#" AutoEventWireup="true" Inherits="PathIdent.UI.Apps.Catalog.GridTemplates.NodeHyperlinkTemplate2" %>
<asp:Image ID="Image1" runat="server" /><asp:HyperLink ID="HyperLink1" runat="server" /><asp:HyperLink ID="HyperLink2" runat="server" /><asp:HyperLink ID="HyperLink3" runat="server" />
