<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Core.Controls.DialogLayoutControl" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<c1:XmlFormBuilder ID="xmlStruct" runat="server" />
<c1:IMButton ID="btnSave" runat="server" />
<c1:IMButton ID="btnCancel" runat="server" />
