<%@ Control Language="C#" AutoEventWireup="true" Inherits="Apps_Catalog_GridTemplates_NodeHyperlinkTemplateSearch" %>
<asp:Image ID="Image2" runat="server" /><asp:HyperLink ID="HyperLink2" runat="server" />
