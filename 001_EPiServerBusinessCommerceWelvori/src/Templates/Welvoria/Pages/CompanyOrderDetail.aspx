<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.CompanyAuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="OrderDetail" Src="~/Templates/Welvoria/Units/Placeable/OrderDetail/OrderDetail.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:OrderDetail runat="server" IsCompanyOrderDetailPage="true" />
</asp:Content>
