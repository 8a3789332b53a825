<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Core.Controls.CalretecGridCustomDataSource" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="c2" Namespace="Mediachase.UI.Web.Apps.MetaUI.Grid" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="c3" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%-- The related entity view's grid (Apps/Core/Controls/CalretecGridCustomDataSource): its toolbar, the grid whose columns
     the list definition of its view and place gives, the grid's header extender and the checked rows' field. --%>
<c1:MetaToolbar ID="MetaToolbar1" runat="server" />
<c2:IbnGridView ID="MainGrid" runat="server" />
<c3:GridViewHeaderExtender2 ID="MainGridExt" runat="server" TargetControlID="MainGrid" />
<input type="hidden" id="hfCheckedCollection" runat="server" />
