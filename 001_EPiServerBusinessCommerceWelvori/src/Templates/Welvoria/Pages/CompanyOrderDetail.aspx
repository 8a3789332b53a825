<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.CompanyAuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="OrderDetail" Src="~/Templates/Welvoria/Units/Placeable/OrderDetail/OrderDetail.ascx" %>
<!DOCTYPE html>
<html>
<head><title><%: CurrentPage.PageName %></title></head>
<body>
    <form runat="server">
        <Welvoria:OrderDetail runat="server" IsCompanyOrderDetailPage="true" />
    </form>
</body>
</html>
