<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Primitives.Integer_Edit_CreditCard_ExpirationYear" %>
<asp:DropDownList ID="ddlValue" runat="server" />
<asp:RequiredFieldValidator ID="ExpireYearRequired" runat="server" ControlToValidate="ddlValue" Display="Dynamic" ErrorMessage="*" />
<asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
