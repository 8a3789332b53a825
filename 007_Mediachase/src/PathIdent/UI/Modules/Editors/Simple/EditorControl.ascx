<%@ Control Language="C#" AutoEventWireup="true" Inherits="PathIdent.UI.Modules.Editors.Simple.EditorControl" %>
<asp:TextBox ID="HtmlTextBoxCtrl" runat="server" TextMode="MultiLine" />
