<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.UI.Web.Apps.MetaUIEntity.Primitives.Float_Filter" %>
<span id="container" runat="server"><asp:TextBox ID="tbText1" runat="server" /></span><asp:Label ID="lblText" runat="server" />
<asp:Label ID="lblError" runat="server" />
