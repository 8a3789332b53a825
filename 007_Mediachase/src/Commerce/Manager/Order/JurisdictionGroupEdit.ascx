<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Order.JurisdictionGroupEdit" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="uc" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<c1:EditViewControl ID="ViewControl" runat="server" />
<uc:SaveControl ID="EditSaveControl" runat="server" />
