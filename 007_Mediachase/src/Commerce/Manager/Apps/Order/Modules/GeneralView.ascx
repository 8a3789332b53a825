<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.GeneralView" %>
<%@ Register TagPrefix="design" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<design:BlockHeaderLight ID="bhl" runat="server" />
<asp:Button ID="post" runat="server" Text="Save" />
