<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Core.Controls.BooleanEditControl" %>
<asp:RadioButtonList ID="MySelectList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
	<asp:ListItem Value="True" Text="Yes" />
	<asp:ListItem Value="False" Text="No" Selected="True" />
</asp:RadioButtonList>
