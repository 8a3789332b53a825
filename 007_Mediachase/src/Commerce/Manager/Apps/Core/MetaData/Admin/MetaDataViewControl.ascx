<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Core.MetaData.Admin.MetaDataViewControl" %>
<asp:ListView ID="FieldList" runat="server"><LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate><ItemTemplate></ItemTemplate></asp:ListView>
