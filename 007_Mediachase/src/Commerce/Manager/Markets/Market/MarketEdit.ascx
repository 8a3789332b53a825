<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Markets.Market.MarketEdit" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="core" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<script runat="server">
	// The edit view's tab: the market's fields.
	protected override void OnInit(EventArgs e)
	{
		Control tab = LoadControl("~/Market/Tabs/MarketEditTab.ascx");
		tab.ID = "MarketEditTab";
		ViewControl.Controls.Add(tab);
		base.OnInit(e);
	}
</script>
<console:EditViewControl ID="ViewControl" runat="server" />
<core:SaveControl ID="EditSaveControl" runat="server" />
