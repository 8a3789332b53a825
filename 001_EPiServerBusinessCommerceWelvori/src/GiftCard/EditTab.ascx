<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.GiftCard.EditTab" %>
<asp:Literal ID="Literal1" runat="server" Text="Gift card number" /> <asp:TextBox ID="CardNumber" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="CardNumber" Display="Dynamic" ErrorMessage="*" />
