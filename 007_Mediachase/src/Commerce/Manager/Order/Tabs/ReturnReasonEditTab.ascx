<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Order.Tabs.ReturnReasonEditTab" %>
<%@ Register TagPrefix="uc" TagName="BooleanEditControl" Src="~/Core/Controls/BooleanEditControl.ascx" %>
<asp:Label ID="Label1" runat="server" Text="Return reason:" />
<asp:TextBox ID="tbReturnReason" runat="server" />
<asp:RequiredFieldValidator ID="rfvReturnReason" runat="server" ControlToValidate="tbReturnReason" Display="Dynamic" ErrorMessage="*" />
<asp:CustomValidator ID="ReturnReasonCheckCustomValidator" runat="server" ControlToValidate="tbReturnReason" OnServerValidate="ReturnReasonCheck" Display="Dynamic" ErrorMessage="A return reason with this name exists." />
<asp:RegularExpressionValidator ID="ReasonNameValidator" runat="server" ControlToValidate="tbReturnReason" Display="Dynamic" ErrorMessage="*" ValidationExpression="[^&lt;&gt;]+" />
<asp:Label ID="Label11" runat="server" Text="Sort order:" />
<asp:TextBox ID="SortOrder" runat="server" />
<asp:RequiredFieldValidator ID="SortOrderRequiredValidator" runat="server" ControlToValidate="SortOrder" Display="Dynamic" ErrorMessage="*" />
<asp:RangeValidator ID="SortOrderRangeValidator" runat="server" ControlToValidate="SortOrder" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:Label ID="Label5" runat="server" Text="Visible:" />
<uc:BooleanEditControl ID="IsVisible" runat="server" />
