<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Core.Search.SearchManager" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<c1:EditViewControl ID="ViewControl" runat="server" />
