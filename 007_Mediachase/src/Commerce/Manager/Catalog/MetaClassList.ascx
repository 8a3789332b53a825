<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Catalog.MetaClassList" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.MetaData.Admin" Assembly="Mediachase.Commerce.Manager" %>
<c1:MetaClassesControl ID="MetaClassCtrl" runat="server" />
