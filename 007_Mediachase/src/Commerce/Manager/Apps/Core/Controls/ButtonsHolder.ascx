<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Core.Controls.ButtonsHolder" %>
<asp:PlaceHolder ID="btnHolder" runat="server" />
