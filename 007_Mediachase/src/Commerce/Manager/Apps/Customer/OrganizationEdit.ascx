<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Web.Console.BaseClasses.BaseUserControl" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.Data" %>
<%@ Import Namespace="Mediachase.Commerce.Customers" %>
<%@ Register TagPrefix="core" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<%@ Register TagPrefix="customer" TagName="RelatedEntityView" Src="~/Apps/Customer/Modules/RelatedEntityView.ascx" %>
<script runat="server">
	// The organization of the query string's ObjectId (a new one without it): its name, description and primary contact
	// (one of its contacts, or none), saved through the customer context; a saved one with its contacts, addresses, child
	// organizations and credit cards (Modules/RelatedEntityView).
	Organization Load()
	{
		PrimaryKeyId id;
		return !String.IsNullOrEmpty(Request.QueryString["ObjectId"]) && PrimaryKeyId.TryParse(Request.QueryString["ObjectId"], out id) ? CustomerContext.Current.GetOrganizationById(id) : null;
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		Organization organization = Load();
		if (!IsPostBack)
			PrimaryContact.Items.Add(new ListItem(Mediachase.Ibn.Web.UI.CHelper.GetResFileString("{GlobalFieldManageControls:NoValue}"), String.Empty));
		if (!IsPostBack && organization != null)
		{
			OrganizationName.Text = organization.Name;
			Description.Text = organization.Description;
			foreach (CustomerContact contact in organization.Contacts)
				PrimaryContact.Items.Add(new ListItem(contact.FullName, contact.PrimaryKeyId.ToString()));
			Mediachase.Ibn.Web.UI.CHelper.SafeSelect(PrimaryContact, organization.PrimaryContactId.ToString());
		}
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		// A new organization has no related lists yet: they are hidden (taken out, their load-complete handlers fail).
		if (Load() == null)
			RelatedLists.Visible = false;
		EditSaveControl.SaveChanges += delegate(object sender, Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs args)
		{
			if (!Page.IsValid)
			{
				args.RunScript = false;
				return;
			}
			Organization organization = Load() ?? Organization.CreateInstance();
			organization.Name = OrganizationName.Text;
			organization.Description = Description.Text;
			organization.PrimaryContactId = PrimaryContact.SelectedValue.Length > 0 ? PrimaryKeyId.Parse(PrimaryContact.SelectedValue) : (PrimaryKeyId?)null;
			organization.SaveChanges();
			Response.Redirect("~/Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=Organization-List");
		};
	}
</script>
<table>
<tr><td>Name:</td><td><asp:TextBox ID="OrganizationName" runat="server" /><asp:RequiredFieldValidator ID="NameRequired" runat="server" ControlToValidate="OrganizationName" Display="Dynamic" ErrorMessage="*" /></td></tr>
<tr><td>Description:</td><td><asp:TextBox ID="Description" runat="server" /></td></tr>
<tr><td><%= Mediachase.Ibn.Web.UI.CHelper.GetResFileString("{Customer:Organization_mf_PrimaryContact}") %>:</td><td><asp:DropDownList ID="PrimaryContact" runat="server" /></td></tr>
</table>
<core:SaveControl ID="EditSaveControl" runat="server" />
<asp:PlaceHolder ID="RelatedLists" runat="server">
<h3>Contacts</h3>
<customer:RelatedEntityView ID="ContactList" runat="server" RelatedToClassName="Organization" RelatedClassName="Contact" />
<h3>Addresses</h3>
<customer:RelatedEntityView ID="AddressList" runat="server" RelatedToClassName="Organization" RelatedClassName="Address" />
<h3>Child organizations</h3>
<customer:RelatedEntityView ID="ChildOrganizationList" runat="server" RelatedToClassName="Organization" RelatedClassName="Organization" />
<h3>Credit cards</h3>
<customer:RelatedEntityView ID="CreditCardList" runat="server" RelatedToClassName="Organization" RelatedClassName="CreditCard" />
</asp:PlaceHolder>
