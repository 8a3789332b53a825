<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Catalog.MetaClassEdit" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.MetaData.Admin" Assembly="Mediachase.Commerce.Manager" %>
<c1:MetaClassEdit ID="MetaFieldCtrl" runat="server" />
