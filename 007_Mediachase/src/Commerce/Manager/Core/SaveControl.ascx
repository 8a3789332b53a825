<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Core.SaveControl" %>
<script runat="server">
	// The save button validates the page, then saves; cancel goes back.
	protected void SaveButton_Click(object sender, EventArgs e)
	{
		Save();
	}
</script>
<asp:Button ID="SaveButton" runat="server" Text="OK" CausesValidation="true" OnClick="SaveButton_Click" Visible="<%# ShowSaveChangesButton %>" />
<asp:HyperLink ID="CancelButton" runat="server" Text="Cancel" NavigateUrl="javascript:history.back()" Visible="<%# ShowCancelButton %>" />
