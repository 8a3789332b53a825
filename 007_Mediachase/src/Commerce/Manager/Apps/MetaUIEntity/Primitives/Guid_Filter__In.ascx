<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.MetaUIEntity.Primitives.Guid_Filter__In" %>
<div id="container" runat="server"></div>
<textarea id="taText" runat="server"></textarea>
<asp:ImageButton ID="imgOk" runat="server" />
<asp:Label ID="lblText" runat="server" />
<asp:Label ID="lblError" runat="server" />
