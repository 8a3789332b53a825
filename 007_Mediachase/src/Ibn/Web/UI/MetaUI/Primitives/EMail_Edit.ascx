<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Ibn.Web.UI.MetaUI.Primitives.EMail_Edit" %>
<asp:TextBox ID="txtValue" runat="server" />
<asp:RegularExpressionValidator ID="vldValue_RegEx" runat="server" ControlToValidate="txtValue" Display="Dynamic" Text="*" />
<asp:RequiredFieldValidator ID="vldValue_Required" runat="server" ControlToValidate="txtValue" Display="Dynamic" Text="*" />
