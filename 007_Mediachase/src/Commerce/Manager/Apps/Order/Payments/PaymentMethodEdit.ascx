<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Web.Console.BaseClasses.OrderBaseUserControl" %>
<%@ Import Namespace="System.Collections" %>
<%@ Import Namespace="System.Collections.Specialized" %>
<%@ Import Namespace="Mediachase.Commerce.Orders.Dto" %>
<%@ Import Namespace="Mediachase.Commerce.Orders.Managers" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="core" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<script runat="server">
	// The payment method of the query string's PaymentMethodId (a new one without it): its fields here, its markets on
	// the markets tab, which saves them once the method is saved through the payment manager.
	Guid MethodId
	{
		get { Guid id; return Guid.TryParse(Request.QueryString["PaymentMethodId"], out id) ? id : Guid.Empty; }
	}

	PaymentMethodDto Load(Guid id)
	{
		return id == Guid.Empty ? new PaymentMethodDto() : (PaymentMethodDto)PaymentManager.GetPaymentMethod(id, true).Copy();
	}

	protected override void OnInit(EventArgs e)
	{
		Control tab = LoadControl("~/Apps/Order/Payments/Tabs/PaymentMethodEditMarkets.ascx");
		tab.ID = "MarketsTab";
		ViewControl.Controls.Add(tab);
		IDictionary context = new ListDictionary();
		context.Add("PaymentMethodDto", Load(MethodId));
		ViewControl.LoadContext(context);
		base.OnInit(e);
		EditSaveControl.SaveChanges += delegate(object sender, Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs args)
		{
			if (!Page.IsValid)
			{
				args.RunScript = false;
				return;
			}
			Guid id = MethodId == Guid.Empty ? Guid.NewGuid() : MethodId;
			PaymentMethodDto dto = Load(MethodId);
			PaymentMethodDto.PaymentMethodRow row = dto.PaymentMethod.Count > 0 ? dto.PaymentMethod[0] : dto.PaymentMethod.NewPaymentMethodRow();
			if (row.RowState == System.Data.DataRowState.Detached)
			{
				row.PaymentMethodId = id;
				row["Created"] = DateTime.UtcNow;
				row.SupportsRecurring = false;
			}
			row.Name = PaymentName.Text;
			row.Description = Description.Text;
			row.SystemKeyword = SystemKeyword.Text;
			row.LanguageId = LanguageId.Text;
			row.ClassName = ClassName.Text;
			row.PaymentImplementationClassName = ImplementationClassName.Text;
			row.IsActive = IsActive.Checked;
			row.IsDefault = IsDefault.Checked;
			row.Ordering = Ordering.Text.Length == 0 ? 0 : int.Parse(Ordering.Text);
			row["Modified"] = DateTime.UtcNow;
			if (row.RowState == System.Data.DataRowState.Detached)
				dto.PaymentMethod.Rows.Add(row);
			PaymentManager.SavePayment(dto);
			IDictionary saved = new ListDictionary();
			saved.Add("PaymentMethodDto", Load(id));
			ViewControl.SaveChanges(saved);
			Response.Redirect("~/Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=PaymentMethods-List");
		};
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		PaymentMethodDto dto = Load(MethodId);
		if (!IsPostBack && dto.PaymentMethod.Count > 0)
		{
			PaymentMethodDto.PaymentMethodRow row = dto.PaymentMethod[0];
			PaymentName.Text = row.Name;
			Description.Text = row.Description;
			SystemKeyword.Text = row.SystemKeyword;
			LanguageId.Text = row.LanguageId;
			ClassName.Text = row.ClassName;
			ImplementationClassName.Text = row.PaymentImplementationClassName;
			IsActive.Checked = row.IsActive;
			IsDefault.Checked = row.IsDefault;
			Ordering.Text = row.Ordering.ToString();
		}
	}
</script>
<table>
<tr><td>Name:</td><td><asp:TextBox ID="PaymentName" runat="server" /><asp:RequiredFieldValidator ID="NameRequired" runat="server" ControlToValidate="PaymentName" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Description:</td><td><asp:TextBox ID="Description" runat="server" /></td></tr>
<tr><td>System keyword:</td><td><asp:TextBox ID="SystemKeyword" runat="server" /><asp:RequiredFieldValidator ID="KeywordRequired" runat="server" ControlToValidate="SystemKeyword" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Language:</td><td><asp:TextBox ID="LanguageId" runat="server" Text="en" /><asp:RequiredFieldValidator ID="LanguageRequired" runat="server" ControlToValidate="LanguageId" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Class name:</td><td><asp:TextBox ID="ClassName" runat="server" /></td></tr>
<tr><td>Payment class name:</td><td><asp:TextBox ID="ImplementationClassName" runat="server" /></td></tr>
<tr><td>Active:</td><td><asp:CheckBox ID="IsActive" runat="server" Checked="true" /></td></tr>
<tr><td>Default:</td><td><asp:CheckBox ID="IsDefault" runat="server" /></td></tr>
<tr><td>Sort order:</td><td><asp:TextBox ID="Ordering" runat="server" Text="0" /><asp:CompareValidator ID="OrderingNumber" runat="server" ControlToValidate="Ordering" Operator="DataTypeCheck" Type="Integer" Display="Dynamic" ErrorMessage="*" /></td></tr>
</table>
<console:EditViewControl ID="ViewControl" runat="server" />
<core:SaveControl ID="EditSaveControl" runat="server" />
