<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.PageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="WineCompare" Src="~/Templates/Welvoria/Units/Placeable/WineCompareModule.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%: CurrentPage.PageName %></title></head>
<body>
    <form runat="server">
        <Welvoria:WineCompare ID="WineCompare" runat="server" />
    </form>
</body>
</html>
