<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Payments.Tabs.PaymentMethodEditMarkets" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<script runat="server">
	// The buttons move markets between the lists: an item of the selector is in the target list when it is selected.
	void Move(ListBox from, bool toTarget, bool all)
	{
		foreach (ListItem item in from.Items)
			if (all || item.Selected)
			{
				ListItem kept = ltlSelector.Items.FindByValue(item.Value);
				if (kept != null)
					kept.Selected = toTarget;
				else if (toTarget)
					ltlSelector.Items.Add(new ListItem(item.Text, item.Value) { Selected = true });
			}
		Fill(lbSource, false);
		Fill(lbTarget, true);
	}

	void Fill(ListBox list, bool selected)
	{
		var names = new System.Collections.Generic.Dictionary<string, string>();
		foreach (ListItem item in lbSource.Items) names[item.Value] = item.Text;
		foreach (ListItem item in lbTarget.Items) names[item.Value] = item.Text;
		list.Items.Clear();
		foreach (ListItem item in ltlSelector.Items)
			if (item.Selected == selected)
				list.Items.Add(new ListItem(names.ContainsKey(item.Value) ? names[item.Value] : item.Text, item.Value));
	}

	protected void btnMoveSelectedToTarget_Click(object sender, EventArgs e) { Move(lbSource, true, false); }
	protected void btnSelectSourceAll_Click(object sender, EventArgs e) { Move(lbSource, true, true); }
	protected void btnMoveSelectedToSource_Click(object sender, EventArgs e) { Move(lbTarget, false, false); }
	protected void btnSelectTargetAll_Click(object sender, EventArgs e) { Move(lbTarget, false, true); }
</script>
<h3><asp:Literal ID="litEntryMarkets" runat="server" Text="Markets" /></h3>
<mc:ListToListSelector ID="ltlSelector" runat="server" />
<table>
<tr><td><asp:Literal ID="Literal1" runat="server" Text="Available markets" /></td><td></td><td><asp:Literal ID="Literal2" runat="server" Text="Selected markets" /></td></tr>
<tr>
<td><asp:ListBox ID="lbSource" runat="server" SelectionMode="Multiple" DataTextField="MarketName" DataValueField="MarketId" Rows="8" /></td>
<td>
<asp:Button ID="btnMoveSelectedToTarget" runat="server" Text="&gt;" OnClick="btnMoveSelectedToTarget_Click" CausesValidation="false" /><br />
<asp:Button ID="btnSelectSourceAll" runat="server" Text="&gt;&gt;" OnClick="btnSelectSourceAll_Click" CausesValidation="false" /><br />
<asp:Button ID="btnMoveSelectedToSource" runat="server" Text="&lt;" OnClick="btnMoveSelectedToSource_Click" CausesValidation="false" /><br />
<asp:Button ID="btnSelectTargetAll" runat="server" Text="&lt;&lt;" OnClick="btnSelectTargetAll_Click" CausesValidation="false" />
</td>
<td><asp:ListBox ID="lbTarget" runat="server" SelectionMode="Multiple" Rows="8" /></td>
</tr>
</table>
