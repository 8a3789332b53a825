<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Core.MetaData.Controls.DateTimePickerMetaControl" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Ibn.Web.UI" Assembly="Mediachase.Commerce.Manager" %>
<asp:Label ID="MetaLabelCtrl" runat="server" />
<c1:PickerControl ID="DTClientControl1" runat="server" />
<asp:Label ID="MetaDescriptionCtrl" runat="server" />
