<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Ibn.Web.UI.MetaUI.Primitives.DateTime_Edit" %>
<%@ Register TagPrefix="ibn" Namespace="Mediachase.Ibn.Web.UI" Assembly="Mediachase.Commerce.Manager" %>
<ibn:PickerControl ID="dtcValue" runat="server" />
