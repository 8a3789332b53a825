<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.UI.Web.Apps.MetaUIEntity.Primitives.Text_Filter__In" %>
<span id="container" runat="server"><textarea id="taText" runat="server"></textarea><asp:ImageButton ID="imgOk" runat="server" /></span><asp:Label ID="lblText" runat="server" />
