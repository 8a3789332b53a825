<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Core.Controls.CalretecGridCustomDataSource" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="c2" Namespace="Mediachase.UI.Web.Apps.MetaUI.Grid" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="c3" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%-- The related entity view's grid (Apps/Core/Controls/CalretecGridCustomDataSource): its toolbar, the grid whose columns
     the list definition of its view and place gives (with the pager its paging binds), the grid's header extender and the checked rows' field.
     The grid keeps no view state: the view and the grid bind it again at each load, and a pager button's click is raised on
     the button of that binding (rows kept in view state would be replaced, with the clicked button, before its click). --%>
<c1:MetaToolbar ID="MetaToolbar1" runat="server" />
<c2:IbnGridView ID="MainGrid" runat="server" EnableViewState="false">
	<PagerTemplate>
		<div id="DivPaging" runat="server"><div id="pagingContainer" runat="server">
			<asp:ImageButton ID="ImageButtonFirst" runat="server" CommandName="Page" CommandArgument="First" ImageUrl="~/Apps/MetaDataBase/images/ext/default/grid/page-first.gif" />
			<asp:ImageButton ID="ImageButtonPrevious" runat="server" CommandName="Page" CommandArgument="Prev" ImageUrl="~/Apps/MetaDataBase/images/ext/default/grid/page-prev.gif" />
			<asp:TextBox ID="tbCurrentPage" runat="server" Columns="3" />
			<asp:ImageButton ID="btnRefresh" runat="server" ImageUrl="~/Apps/MetaDataBase/images/ext/default/grid/refresh.gif" />
			<asp:ImageButton ID="ImageButtonNext" runat="server" CommandName="Page" CommandArgument="Next" ImageUrl="~/Apps/MetaDataBase/images/ext/default/grid/page-next.gif" />
			<asp:ImageButton ID="ImageButtonLast" runat="server" CommandName="Page" CommandArgument="Last" ImageUrl="~/Apps/MetaDataBase/images/ext/default/grid/page-last.gif" />
			<asp:DropDownList ID="ddPaging" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddPaging_SelectedIndexChanged">
				<asp:ListItem Value="10" /><asp:ListItem Value="20" /><asp:ListItem Value="50" /><asp:ListItem Value="100" /><asp:ListItem Value="-1" Text="All" />
			</asp:DropDownList>
		</div><asp:Literal ID="ltTotalElements2" runat="server" Text="{0} items" /></div>
	</PagerTemplate>
</c2:IbnGridView>
<c3:GridViewHeaderExtender2 ID="MainGridExt" runat="server" TargetControlID="MainGrid" />
<input type="hidden" id="hfCheckedCollection" runat="server" />
<script type="text/javascript">
	// A toolbar command on the checked rows (its BeforeClientScript) posts their keys, the primaryKeyId of each checked box of
	// the grid it names (GridId), as GridSelectedItems; with no row checked it does nothing.
	function relatedGridCheckedItems(params) {
		var p = JSON.parse(params), keys = '';
		var boxes = document.getElementById(p.CommandArguments.GridId).querySelectorAll('input[primaryKeyId]:checked');
		for (var i = 0; i < boxes.length; i++) keys += boxes[i].getAttribute('primaryKeyId') + ';';
		if (!keys) return false;
		p.CommandArguments.GridSelectedItems = keys;
		return JSON.stringify(p);
	}
</script>
