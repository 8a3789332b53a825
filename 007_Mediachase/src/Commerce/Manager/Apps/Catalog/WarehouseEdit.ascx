<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Web.Console.BaseClasses.CatalogBaseUserControl" %>
<%@ Import Namespace="System.Collections" %>
<%@ Import Namespace="System.Collections.Specialized" %>
<%@ Import Namespace="EPiServer.ServiceLocation" %>
<%@ Import Namespace="Mediachase.Commerce.Inventory" %>
<%@ Import Namespace="Mediachase.Web.Console.Common" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="core" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<script runat="server">
	// The warehouse of the query string's WarehouseId (a new one without it): its code, name and state here, its
	// address on the address tab, saved through the warehouse repository.
	IWarehouseRepository Warehouses { get { return ServiceLocator.Current.GetInstance<IWarehouseRepository>(); } }

	// The address tab takes its warehouse by its own LoadContext (it is no IAdminContextControl).
	Mediachase.Commerce.Manager.Catalog.Tabs.WarehouseAddressEditTab AddressTab;

	IWarehouse Current
	{
		get { int id = ManagementHelper.GetIntFromQueryString("WarehouseId"); return id > 0 ? Warehouses.Get(id) : null; }
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		ValidatePermission(x => x.Catalog.WarehouseView);
		IWarehouse warehouse = Current;
		if (!IsPostBack && warehouse != null)
		{
			Code.Text = warehouse.Code;
			Name.Text = warehouse.Name;
			IsActive.Checked = warehouse.IsActive;
		}
	}

	protected override void OnInit(EventArgs e)
	{
		AddressTab = (Mediachase.Commerce.Manager.Catalog.Tabs.WarehouseAddressEditTab)LoadControl("~/Catalog/Tabs/WarehouseAddressEditTab.ascx");
		AddressTab.ID = "WarehouseAddressEditTab";
		IDictionary context = new ListDictionary();
		context.Add("Warehouse", Current);
		AddressTab.LoadContext(context);
		ViewControl.Controls.Add(AddressTab);
		base.OnInit(e);
		EditSaveControl.SaveChanges += delegate(object sender, Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs args)
		{
			ValidatePermission(x => x.Catalog.WarehouseEdit);
			if (!Page.IsValid)
			{
				args.RunScript = false;
				return;
			}
			IWarehouse current = Current;
			Warehouse warehouse = current == null ? new Warehouse() : new Warehouse(current);
			warehouse.Code = Code.Text;
			warehouse.Name = Name.Text;
			warehouse.IsActive = IsActive.Checked;
			IDictionary saved = new ListDictionary();
			saved.Add("Warehouse", warehouse);
			ViewControl.SaveChanges(saved);
			Warehouses.Save((IWarehouse)saved["Warehouse"]);
			Response.Redirect("~/Apps/Shell/Pages/episerverdefault.aspx?_a=Catalog&_v=WarehouseList");
		};
	}
</script>
<table>
<tr><td>Code:</td><td><asp:TextBox ID="Code" runat="server" /><asp:RequiredFieldValidator ID="CodeRequired" runat="server" ControlToValidate="Code" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Name:</td><td><asp:TextBox ID="Name" runat="server" /><asp:RequiredFieldValidator ID="NameRequired" runat="server" ControlToValidate="Name" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Active:</td><td><asp:CheckBox ID="IsActive" runat="server" Checked="true" /></td></tr>
</table>
<console:EditViewControl ID="ViewControl" runat="server" />
<core:SaveControl ID="EditSaveControl" runat="server" />
