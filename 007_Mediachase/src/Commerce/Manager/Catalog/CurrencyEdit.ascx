<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Web.Console.BaseClasses.CatalogBaseUserControl" %>
<%@ Import Namespace="Mediachase.Commerce.Catalog.Dto" %>
<%@ Import Namespace="Mediachase.Commerce.Catalog.Managers" %>
<%@ Import Namespace="Mediachase.Web.Console.Common" %>
<%@ Register TagPrefix="core" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<script runat="server">
	// The currency of the query string's CurrencyId (a new one without it): its code and name, saved through the
	// currency manager.
	int CurrencyId { get { return ManagementHelper.GetIntFromQueryString("CurrencyId"); } }

	protected void Page_Load(object sender, EventArgs e)
	{
		ValidatePermission(x => x.Catalog.CurrencyView);
		if (!IsPostBack && CurrencyId > 0)
		{
			CurrencyDto dto = CurrencyManager.GetCurrencyByCurrencyId(CurrencyId);
			if (dto.Currency.Count > 0)
			{
				CurrencyCode.Text = dto.Currency[0].CurrencyCode;
				CurrencyName.Text = dto.Currency[0].Name;
			}
		}
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		EditSaveControl.SaveChanges += delegate(object sender, Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs args)
		{
			ValidatePermission(x => x.Catalog.CurrencyEdit);
			if (!Page.IsValid)
			{
				args.RunScript = false;
				return;
			}
			CurrencyDto dto = CurrencyId > 0 ? (CurrencyDto)CurrencyManager.GetCurrencyByCurrencyId(CurrencyId).Copy() : new CurrencyDto();
			CurrencyDto.CurrencyRow row = dto.Currency.Count > 0 ? dto.Currency[0] : dto.Currency.NewCurrencyRow();
			row.CurrencyCode = CurrencyCode.Text.Trim().ToUpperInvariant();
			row.Name = CurrencyName.Text;
			row.ModifiedDate = DateTime.UtcNow;
			if (row.RowState == System.Data.DataRowState.Detached)
				dto.Currency.AddCurrencyRow(row);
			CurrencyManager.SaveCurrency(dto);
			Response.Redirect("~/Apps/Shell/Pages/episerverdefault.aspx?_a=Catalog&_v=CurrenciesList");
		};
	}
</script>
<table>
<tr><td>Code:</td><td><asp:TextBox ID="CurrencyCode" runat="server" MaxLength="3" /><asp:RequiredFieldValidator ID="CodeRequired" runat="server" ControlToValidate="CurrencyCode" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Name:</td><td><asp:TextBox ID="CurrencyName" runat="server" /><asp:RequiredFieldValidator ID="NameRequired" runat="server" ControlToValidate="CurrencyName" Display="Dynamic" ErrorMessage="*" /></td></tr>
</table>
<core:SaveControl ID="EditSaveControl" runat="server" />
