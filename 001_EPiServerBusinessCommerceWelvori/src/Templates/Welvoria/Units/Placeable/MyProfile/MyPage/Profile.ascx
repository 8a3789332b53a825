<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyPage.Profile" %>
<%@ Register TagPrefix="Welvoria" TagName="AccountInfo" Src="AccountInfo.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="ProfileTab" Src="ProfileTab.ascx" %>
<div class="enoProfile">
    <Welvoria:AccountInfo ID="AccountInfo" runat="server" />
    <Welvoria:ProfileTab ID="ProfileTab" runat="server" />
</div>
