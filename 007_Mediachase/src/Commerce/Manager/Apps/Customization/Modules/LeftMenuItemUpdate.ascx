<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customization.Modules.LeftMenuItemUpdate" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.FileUploader.Web.UI" Assembly="Mediachase.FileUploader" %>
<%@ Register TagPrefix="c2" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Literal ID="Literal2" runat="server" />
<asp:TextBox ID="ItemText" runat="server" />
<asp:RequiredFieldValidator ID="ItemTextRequiredValidator" runat="server" ControlToValidate="ItemText" Display="Dynamic" ErrorMessage="*" />
<asp:Literal ID="Literal3" runat="server" />
<asp:TextBox ID="ItemOrder" runat="server" />
<asp:RequiredFieldValidator ID="ItemOrderRequiredValidator" runat="server" ControlToValidate="ItemOrder" Display="Dynamic" ErrorMessage="*" />
<asp:RangeValidator ID="ItemOrderRangeValidator" runat="server" ControlToValidate="ItemOrder" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:Literal ID="Literal6" runat="server" />
<asp:TextBox ID="ItemPermissions" runat="server" />
<asp:Literal ID="Literal5" runat="server" />
<c1:McHtmlInputFile ID="fAssetFile" runat="server" />
<img id="imgPhoto" runat="server" />
<asp:LinkButton ID="DeleteButton" runat="server" Text="Delete button" OnClick="DeleteButton_Click" />
<c2:IMButton ID="SaveButton" runat="server" OnServerClick="SaveButton_ServerClick" />
<c2:IMButton ID="CancelButton" runat="server" />
