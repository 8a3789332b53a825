<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="SideMenu" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/SideMenuControl.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="Profile" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/MyPage/Profile.ascx" %>
<!DOCTYPE html>
<html>
<head><title><%: CurrentPage.PageName %></title></head>
<body>
    <form runat="server">
        <Welvoria:SideMenu runat="server" />
        <Welvoria:Profile runat="server" />
    </form>
</body>
</html>
