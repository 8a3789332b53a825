<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.AddressBook.DefaultAddress" %>
<div class="<%: DefaultAddressCssClass %>">
    <h3><asp:Literal ID="AddressHeading" runat="server" /></h3>
    <asp:PlaceHolder ID="AddressNotSetView" runat="server"><p><asp:Literal ID="NotSetMessage" runat="server" /></p></asp:PlaceHolder>
    <asp:PlaceHolder ID="AddressView" runat="server">
        <p><asp:Literal ID="AddressFName" runat="server" />&nbsp;<asp:Literal ID="AddressLName" runat="server" /></p>
        <p><asp:Literal ID="AddressCompany" runat="server" /></p>
        <p><asp:Literal ID="AddressLine1" runat="server" /></p>
        <p><asp:Literal ID="AddressPostalcode" runat="server" />&nbsp;<asp:Literal ID="AddressCity" runat="server" /></p>
        <p><asp:Literal ID="AddressCountry" runat="server" /></p>
        <p><asp:Literal ID="AddressPhoneNumber" runat="server" /></p>
    </asp:PlaceHolder>
    <a class="<%: EditModeCssClass %>" href="?AddressId=<%: AddressID %>"><%: Translate("/Welvoria/MyProfile/AddressBook/Edit") %></a>
</div>
