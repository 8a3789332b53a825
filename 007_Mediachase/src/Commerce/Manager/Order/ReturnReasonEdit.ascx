<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Order.ReturnReasonEdit" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="uc" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<script runat="server">
	// The edit view's tab: the return reason's fields.
	protected override void OnInit(EventArgs e)
	{
		Control tab = LoadControl("~/Order/Tabs/ReturnReasonEditTab.ascx");
		tab.ID = "ReturnReasonEditTab";
		ViewControl.Controls.Add(tab);
		base.OnInit(e);
	}
</script>
<c1:EditViewControl ID="ViewControl" runat="server" />
<uc:SaveControl ID="EditSaveControl" runat="server" />
