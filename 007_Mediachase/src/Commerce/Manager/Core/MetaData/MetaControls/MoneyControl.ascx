<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Core.MetaData.MetaControls.MoneyControl" %>
<asp:Label ID="MetaLabelCtrl" runat="server" />
<asp:TextBox ID="MetaValueCtrl" runat="server" />
<asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="MetaValueCtrl" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="MetaValueCtrl" Display="Dynamic" ErrorMessage="*" />
<asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="MetaValueCtrl" Display="Dynamic" ErrorMessage="*" Operator="DataTypeCheck" Type="String" />
<asp:Label ID="MetaDescriptionCtrl" runat="server" />
