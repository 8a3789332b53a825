<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.AddressBook.MyAddressList" %>
<asp:ListView ID="AddressItemList" runat="server" DataKeyNames="AddressId">
    <LayoutTemplate><table class="enoAddressList"><tr id="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate>
        <tr class="<%# GetLineCssClass((ListViewDataItem)Container) %>">
            <td><%# HttpUtility.HtmlEncode(Eval("FirstName")) %> <%# HttpUtility.HtmlEncode(Eval("LastName")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("Line1")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("PostalCode")) %> <%# HttpUtility.HtmlEncode(Eval("City")) %></td>
            <td><%# GetCountryName(Eval("CountryCode")) %></td>
            <td><a href="?AddressId=<%# Eval("AddressId") %>"><%# Translate("/Welvoria/MyProfile/AddressBook/Edit") %></a></td>
            <td><asp:LinkButton ID="DeleteCommand" runat="server" CommandName="Delete" Text="Delete" /></td>
        </tr>
    </ItemTemplate>
</asp:ListView>
