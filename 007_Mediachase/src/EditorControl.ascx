<%@ Control Language="C#" AutoEventWireup="true" Inherits="Module_Editors_CuteEditor_EditorControl" %>
<%@ Register TagPrefix="ce" Namespace="CuteEditor" Assembly="CuteEditor" %>
<ce:Editor ID="HtmlTextBoxCtrl" runat="server" />
