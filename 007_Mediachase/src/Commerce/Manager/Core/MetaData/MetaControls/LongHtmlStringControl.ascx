<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Core.MetaData.MetaControls.LongHtmlStringControl" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<asp:Label ID="MetaLabelCtrl" runat="server" />
<c1:HtmlEditControl ID="MetaValueCtrl" runat="server" />
<asp:Label ID="MetaDescriptionCtrl" runat="server" />
