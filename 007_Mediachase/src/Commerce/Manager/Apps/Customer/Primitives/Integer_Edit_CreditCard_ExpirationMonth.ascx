<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Primitives.Integer_Edit_CreditCard_ExpirationMonth" %>
<asp:DropDownList ID="ddlValue" runat="server" />
<asp:RequiredFieldValidator ID="ExpireMonthRequired" runat="server" ControlToValidate="ddlValue" Display="Dynamic" ErrorMessage="*" />
<asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
