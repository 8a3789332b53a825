<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives.OrderMetaData" %>
<%@ Register TagPrefix="meta" TagName="MetaDataViewControl" Src="~/Apps/Core/MetaData/Admin/MetaDataViewControl.ascx" %>
<button id="btnEditMetaData" runat="server" type="button"><asp:Literal ID="litEditText" runat="server" /></button>
<meta:MetaDataViewControl ID="MetaDataTab" runat="server" />
