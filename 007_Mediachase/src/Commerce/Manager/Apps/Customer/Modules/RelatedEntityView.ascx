<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.RelatedEntityView" %>
<%@ Register TagPrefix="uc" TagName="CalretecListViewControlWithoutDockTop" Src="~/Apps/Customer/Modules/CalretecListViewControlWithoutDockTop.ascx" %>
<uc:CalretecListViewControlWithoutDockTop ID="MyListView" runat="server" />
<asp:LinkButton ID="AddItemsLink" runat="server" Style="display:none" OnClick="AddItemsLink_Click" />
