<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.UI.Web.Apps.MetaUIEntity.Primitives.FloatPercent_Filter__Between" %>
<span id="container" runat="server"><asp:TextBox ID="tbText1" runat="server" /> <asp:TextBox ID="tbText2" runat="server" /></span><span id="textContainer" runat="server"><asp:Label ID="lblText" runat="server" /> <asp:Label ID="lblAnd" runat="server" /> <asp:Label ID="lblText2" runat="server" /></span>
<asp:Label ID="lblError" runat="server" />
