<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customization.Modules.LeftMenuItems" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Customization" ViewId="LeftMenuItem-List" MainUpdatePanel-UpdateMode="Conditional" />
