<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Web.Console.BaseClasses.OrderBaseUserControl" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="System.Globalization" %>
<%@ Import Namespace="Mediachase.Commerce.Orders.Dto" %>
<%@ Import Namespace="Mediachase.Commerce.Orders.Managers" %>
<%@ Import Namespace="Mediachase.Commerce.Manager.Apps.Order.Tabs" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Web.Console.Controls" Assembly="Mediachase.Web.Console" %>
<%@ Register TagPrefix="core" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<script runat="server">
	// The shipping method of the query string's ShippingMethodId (a new one without it) with its shipping option (the
	// provider: its name and class) and its markets (the markets list's right side, ShippingMethodsHelper), saved through the
	// shipping manager.
	Guid MethodId
	{
		get { Guid id; return Guid.TryParse(Request.QueryString["ShippingMethodId"], out id) ? id : Guid.Empty; }
	}

	ShippingMethodDto Load()
	{
		return MethodId == Guid.Empty ? new ShippingMethodDto() : (ShippingMethodDto)ShippingManager.GetShippingMethod(MethodId, true).Copy();
	}

	// The markets, by id and name, that the method may belong to.
	static KeyValuePair<string, string>[] Markets()
	{
		return EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<Mediachase.Commerce.Markets.IMarketService>().GetAllMarkets()
			.Select(m => new KeyValuePair<string, string>(m.MarketId.Value, m.MarketName)).ToArray();
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		ShippingMethodDto dto = Load();
		if (!IsPostBack)
		{
			ShippingMethodDto.ShippingMethodRow row = dto.ShippingMethod.Count > 0 ? dto.ShippingMethod[0] : null;
			var helper = new ShippingMethodsHelper();
			MarketList.LeftDataSource = helper.GetUnselectedMarkets(Markets(), row).Select(m => new ListItem(m.Value, m.Key));
			MarketList.RightDataSource = helper.GetSelectedMarkets(Markets(), row).Select(m => new ListItem(m.Value, m.Key));
			MarketList.DataBind();
		}
		if (!IsPostBack && dto.ShippingMethod.Count > 0)
		{
			DataRow method = dto.ShippingMethod.Rows[0];
			MethodName.Text = (string)method["Name"];
			DisplayName.Text = method["DisplayName"] as string;
			LanguageId.Text = (string)method["LanguageId"];
			Currency.Text = (string)method["Currency"];
			// Two places, as the methods list shows the price (the column keeps nine), and those of a price that has more, so
			// that the form saved unchanged keeps the price.
			BasePrice.Text = ((decimal)method["BasePrice"]).ToString("0.00#######", CultureInfo.InvariantCulture);
			IsActive.Checked = (bool)method["IsActive"];
			IsDefault.Checked = (bool)method["IsDefault"];
			Ordering.Text = method["Ordering"].ToString();
			if (dto.ShippingOption.Count > 0)
			{
				OptionName.Text = (string)dto.ShippingOption.Rows[0]["Name"];
				OptionClassName.Text = dto.ShippingOption.Rows[0]["ClassName"] as string;
			}
		}
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		EditSaveControl.SaveChanges += delegate(object sender, Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs args)
		{
			if (!Page.IsValid)
			{
				args.RunScript = false;
				return;
			}
			ShippingMethodDto dto = Load();
			DataRow option = dto.ShippingOption.Count > 0 ? dto.ShippingOption.Rows[0] : dto.ShippingOption.NewRow();
			if (option.RowState == DataRowState.Detached)
				option["ShippingOptionId"] = Guid.NewGuid();
			option["Name"] = OptionName.Text;
			option["ClassName"] = OptionClassName.Text;
			if (option.RowState == DataRowState.Detached)
				dto.ShippingOption.Rows.Add(option);
			DataRow method = dto.ShippingMethod.Count > 0 ? dto.ShippingMethod.Rows[0] : dto.ShippingMethod.NewRow();
			if (method.RowState == DataRowState.Detached)
			{
				method["ShippingMethodId"] = Guid.NewGuid();
				method["ShippingOptionId"] = option["ShippingOptionId"];
			}
			method["Name"] = MethodName.Text;
			method["DisplayName"] = DisplayName.Text;
			method["LanguageId"] = LanguageId.Text;
			method["Currency"] = Currency.Text;
			method["BasePrice"] = decimal.Parse(BasePrice.Text, CultureInfo.InvariantCulture);
			method["IsActive"] = IsActive.Checked;
			method["IsDefault"] = IsDefault.Checked;
			method["Ordering"] = Ordering.Text.Length == 0 ? 0 : int.Parse(Ordering.Text);
			if (method.RowState == DataRowState.Detached)
				dto.ShippingMethod.Rows.Add(method);
			new ShippingMethodsHelper().ModifyMarkets((ShippingMethodDto.ShippingMethodRow)method, dto, MarketList);
			ShippingManager.SaveShipping(dto);
			Response.Redirect("~/Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=ShippingMethods-List&lang=" + Server.UrlEncode(LanguageId.Text));
		};
	}
</script>
<table>
<tr><td>Name:</td><td><asp:TextBox ID="MethodName" runat="server" /><asp:RequiredFieldValidator ID="NameRequired" runat="server" ControlToValidate="MethodName" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Display name:</td><td><asp:TextBox ID="DisplayName" runat="server" /></td></tr>
<tr><td>Language:</td><td><asp:TextBox ID="LanguageId" runat="server" Text="en" /><asp:RequiredFieldValidator ID="LanguageRequired" runat="server" ControlToValidate="LanguageId" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Currency:</td><td><asp:TextBox ID="Currency" runat="server" Text="USD" /><asp:RequiredFieldValidator ID="CurrencyRequired" runat="server" ControlToValidate="Currency" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Base price:</td><td><asp:TextBox ID="BasePrice" runat="server" Text="0" /><asp:RequiredFieldValidator ID="PriceRequired" runat="server" ControlToValidate="BasePrice" Display="Dynamic" ErrorMessage="*" /><asp:RegularExpressionValidator ID="PriceNumber" runat="server" ControlToValidate="BasePrice" ValidationExpression="\d+(\.\d+)?" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Active:</td><td><asp:CheckBox ID="IsActive" runat="server" Checked="true" /></td></tr>
<tr><td>Default:</td><td><asp:CheckBox ID="IsDefault" runat="server" /></td></tr>
<tr><td>Sort order:</td><td><asp:TextBox ID="Ordering" runat="server" Text="0" /><asp:CompareValidator ID="OrderingNumber" runat="server" ControlToValidate="Ordering" Operator="DataTypeCheck" Type="Integer" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Provider:</td><td><asp:TextBox ID="OptionName" runat="server" /><asp:RequiredFieldValidator ID="OptionRequired" runat="server" ControlToValidate="OptionName" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Provider class:</td><td><asp:TextBox ID="OptionClassName" runat="server" /></td></tr>
<tr><td>Markets:</td><td><console:DualList ID="MarketList" runat="server" /></td></tr>
</table>
<core:SaveControl ID="EditSaveControl" runat="server" />
