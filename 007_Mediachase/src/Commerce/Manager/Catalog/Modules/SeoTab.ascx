<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Catalog.Modules.SeoTab" %>
<asp:Label ID="Label1" runat="server" />
<asp:TextBox ID="Title" runat="server" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="Title" Display="Dynamic" ErrorMessage="*" />
<asp:Label ID="Label10" runat="server" />
<asp:TextBox ID="UrlText" runat="server" />
<asp:CustomValidator ID="UrlValidator" runat="server" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="UrlText" Display="Dynamic" ErrorMessage="*" />
<asp:CustomValidator ID="duplicateUrlCheck" runat="server" />
<asp:Label ID="Label9" runat="server" />
<asp:TextBox ID="Description" runat="server" />
<asp:RegularExpressionValidator ID="description_validation" runat="server" ControlToValidate="Description" Display="Dynamic" ErrorMessage="*" />
<asp:Label ID="Label11" runat="server" />
<asp:TextBox ID="Keywords" runat="server" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="Keywords" Display="Dynamic" ErrorMessage="*" />
