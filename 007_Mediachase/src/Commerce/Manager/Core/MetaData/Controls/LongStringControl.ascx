<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Core.MetaData.Controls.LongStringControl" %>
<asp:Label ID="MetaLabelCtrl" runat="server" />
<asp:TextBox ID="MetaValueCtrl" runat="server" />
<asp:Label ID="MetaDescriptionCtrl" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="MetaValueCtrl" Display="Dynamic" ErrorMessage="*" />
