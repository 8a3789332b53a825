<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.PictureTemplate" %>
<asp:Image ID="PictureImage" runat="server" />
