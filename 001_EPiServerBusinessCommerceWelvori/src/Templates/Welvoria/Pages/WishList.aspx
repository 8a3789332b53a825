<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="WishList" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/WishList/WishList.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%: CurrentPage.PageName %></title></head>
<body>
    <form runat="server">
        <Welvoria:WishList ID="WishList" runat="server" />
    </form>
</body>
</html>
