<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.EditModeMarker" %>
<%@ Register TagPrefix="uc" TagName="ButtonsHolder" Src="~/Apps/Core/Controls/ButtonsHolder.ascx" %>
<div id="mainDiv" runat="server">
<asp:Literal ID="ltrAttentionText" runat="server" />
<uc:ButtonsHolder ID="btnHolder" runat="server" />
</div>
