<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Primitives.Text_Edit_CreditCard_SecurityCode" %>
<asp:TextBox ID="txtValue" runat="server" />
<asp:RequiredFieldValidator ID="vldValue_Required" runat="server" ControlToValidate="txtValue" Display="Dynamic" ErrorMessage="*" />
<asp:RegularExpressionValidator ID="securityCode_validation" runat="server" ControlToValidate="txtValue" Display="Dynamic" ErrorMessage="*" />
