<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Catalog.Tabs.EntryMarketEditTab" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Literal ID="litEntryMarkets" runat="server" />
<c1:ListToListSelector ID="ltlSelector" runat="server" />
<asp:Button ID="btnSelectSourceAll" runat="server" Text="Select source all" />
<asp:ListBox ID="lbSource" runat="server" />
<asp:Button ID="btnMoveSelectedToTarget" runat="server" Text="Move selected to target" />
<asp:Button ID="btnMoveSelectedToSource" runat="server" Text="Move selected to source" />
<asp:Button ID="btnSelectTargetAll" runat="server" Text="Select target all" />
<asp:ListBox ID="lbTarget" runat="server" />
<asp:CheckBox ID="cbShowDisabledMarkets" runat="server" />
<asp:HiddenField ID="hfHiddenItems" runat="server" />
