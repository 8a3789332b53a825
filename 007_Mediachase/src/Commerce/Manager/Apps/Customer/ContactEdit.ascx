<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Web.Console.BaseClasses.BaseUserControl" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.Data" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.Data.Business" %>
<%@ Import Namespace="Mediachase.Commerce.Customers" %>
<%@ Register TagPrefix="core" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<%@ Register TagPrefix="customer" TagName="RelatedEntityView" Src="~/Apps/Customer/Modules/RelatedEntityView.ascx" %>
<script runat="server">
	// The contact of the query string's ObjectId (a new one without it): its names and e-mail, saved through the
	// business manager; a saved one with its addresses and membership account (Modules/RelatedEntityView).
	ContactEntity Load()
	{
		PrimaryKeyId id;
		return !String.IsNullOrEmpty(Request.QueryString["ObjectId"]) && PrimaryKeyId.TryParse(Request.QueryString["ObjectId"], out id) ? (ContactEntity)BusinessManager.Load("Contact", id) : null;
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		ContactEntity contact = Load();
		if (!IsPostBack && contact != null)
		{
			FirstName.Text = contact.FirstName;
			LastName.Text = contact.LastName;
			FullName.Text = contact.FullName;
			Email.Text = contact.Email;
		}
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		// A new contact has no related lists yet.
		if (Load() == null)
			RelatedLists.Controls.Clear();
		EditSaveControl.SaveChanges += delegate(object sender, Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs args)
		{
			if (!Page.IsValid)
			{
				args.RunScript = false;
				return;
			}
			ContactEntity contact = Load() ?? BusinessManager.InitializeEntity<ContactEntity>("Contact");
			contact.FirstName = FirstName.Text;
			contact.LastName = LastName.Text;
			contact.FullName = FullName.Text.Length > 0 ? FullName.Text : (FirstName.Text + " " + LastName.Text).Trim();
			contact.Email = Email.Text;
			if (contact.PrimaryKeyId.HasValue)
				BusinessManager.Update(contact);
			else
				BusinessManager.Create(contact);
			Response.Redirect("~/Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=Contact-List");
		};
	}
</script>
<table>
<tr><td>First name:</td><td><asp:TextBox ID="FirstName" runat="server" /></td></tr>
<tr><td>Last name:</td><td><asp:TextBox ID="LastName" runat="server" /></td></tr>
<tr><td>Full name:</td><td><asp:TextBox ID="FullName" runat="server" /></td></tr>
<tr><td>E-mail:</td><td><asp:TextBox ID="Email" runat="server" /><asp:RequiredFieldValidator ID="EmailRequired" runat="server" ControlToValidate="Email" Display="Dynamic" ErrorMessage="*" /></td></tr>
</table>
<core:SaveControl ID="EditSaveControl" runat="server" />
<asp:PlaceHolder ID="RelatedLists" runat="server">
<h3>Addresses</h3>
<customer:RelatedEntityView ID="AddressList" runat="server" RelatedToClassName="Contact" RelatedClassName="Address" />
<h3>Membership account</h3>
<customer:RelatedEntityView ID="MembershipAccountList" runat="server" RelatedToClassName="Contact" RelatedClassName="MembershipAccount" />
</asp:PlaceHolder>
