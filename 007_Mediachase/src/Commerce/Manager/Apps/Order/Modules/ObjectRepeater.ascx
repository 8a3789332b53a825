<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ObjectRepeater" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Apps.Core.Code" Assembly="Mediachase.Commerce.Manager" %>
<c1:McRepeater ID="ObjRepeater" runat="server" />
