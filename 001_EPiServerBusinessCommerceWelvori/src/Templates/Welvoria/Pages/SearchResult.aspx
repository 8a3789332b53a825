<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.PageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="SearchResults" Src="~/Templates/Welvoria/Units/Placeable/SearchResultsModule.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%: CurrentPage.PageName %></title></head>
<body>
    <form runat="server">
        <Welvoria:SearchResults ID="SearchResults" runat="server" />
    </form>
</body>
</html>
