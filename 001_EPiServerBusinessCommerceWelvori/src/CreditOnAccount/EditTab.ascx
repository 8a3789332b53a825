<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.CreditOnAccount.EditTab" %>
<asp:Literal ID="Literal1" runat="server" Text="Card number" /> <asp:TextBox ID="CardNumber" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="CardNumber" Display="Dynamic" ErrorMessage="*" />
