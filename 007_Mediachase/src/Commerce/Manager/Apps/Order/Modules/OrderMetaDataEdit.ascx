<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderMetaDataEdit" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="meta" Namespace="Mediachase.Commerce.Manager.Core.MetaData" Assembly="Mediachase.Commerce.Manager" %>
<meta:EditTab ID="MetaDataTab" runat="server" />
<div>
	<mc:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
	<mc:IMButton ID="btnCancel" runat="server" CausesValidation="false" />
</div>
