<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderLineItemChangeState" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:DropDownList ID="ddStates" runat="server" />
<mc:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
<mc:IMButton ID="btnCancel" runat="server" CausesValidation="false" />
