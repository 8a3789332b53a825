<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Web.Console.BaseClasses.BaseUserControl" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.Data" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.Data.Business" %>
<%@ Import Namespace="Mediachase.Commerce.Customers" %>
<%@ Register TagPrefix="core" TagName="SaveControl" Src="~/Core/SaveControl.ascx" %>
<%@ Register TagPrefix="customer" TagName="RelatedEntityView" Src="~/Apps/Customer/Modules/RelatedEntityView.ascx" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Ibn.Web.UI.MetaUIEntity.Modules" Assembly="Mediachase.Commerce.Manager" %>
<script runat="server">
	// The contact of the query string's ObjectId (a new one without it): its names, e-mail and organization (OwnerId, or
	// none), saved through the business manager; a saved one with its addresses, membership account, roles, credit cards,
	// notes, its orders' notes, orders and the carts of the query string's Tab (ShoppingCarts or WishLists, as the cart list
	// reads it) (Modules/RelatedEntityView).
	ContactEntity Load()
	{
		PrimaryKeyId id;
		return !String.IsNullOrEmpty(Request.QueryString["ObjectId"]) && PrimaryKeyId.TryParse(Request.QueryString["ObjectId"], out id) ? (ContactEntity)BusinessManager.Load("Contact", id) : null;
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		ContactEntity contact = Load();
		// The orders list has no toolbar (RelatedEntityView): its new order command runs from the button above it. The
		// contact's own delete (DeleteContactHandler) reads the contact from the request's context.
		if (contact != null)
		{
			Mediachase.BusinessFoundation.CommandManager cm = Mediachase.BusinessFoundation.CommandManager.GetCurrent(Page);
			cm.AddCommandToButton(NewOrder, "Contact", "EntityView", "CustomerOrders-List", "cmdContactOrderNew",
				new System.Collections.Generic.Dictionary<string, string> { { "CustomerId", contact.PrimaryKeyId.ToString() } });
			Mediachase.Ibn.Web.UI.CHelper.AddToContext("ObjectId", contact.PrimaryKeyId.Value);
			cm.AddCommandToButton(DeleteContact, "Contact", "EntityView", String.Empty, "cmdContactDeleteThis", new System.Collections.Generic.Dictionary<string, string>());
		}
		if (!IsPostBack)
			Owner.DataBind();
		if (!IsPostBack && contact != null)
		{
			Owner.ObjectId = contact.OwnerId;
			FirstName.Text = contact.FirstName;
			LastName.Text = contact.LastName;
			FullName.Text = contact.FullName;
			Email.Text = contact.Email;
		}
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		// A new contact has no related lists yet: they are hidden (taken out, their load-complete handlers fail).
		if (Load() == null)
			RelatedLists.Visible = false;
		else
		{
			string view = "~/Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=Contact-Edit&ObjectId=" + Server.UrlEncode(Request.QueryString["ObjectId"]);
			ShoppingCartsLink.NavigateUrl = view + "&Tab=ShoppingCarts";
			WishListsLink.NavigateUrl = view + "&Tab=WishLists";
		}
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
			PrimaryKeyId owner = (PrimaryKeyId)Owner.ObjectId;
			contact.OwnerId = owner == PrimaryKeyId.Empty ? (PrimaryKeyId?)null : owner;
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
<tr><td><%= Mediachase.Ibn.Web.UI.CHelper.GetResFileString("{Customer:Contact_mf_Owner}") %>:</td><td><c1:EntityDropDown ID="Owner" runat="server" ObjectTypes="Organization" ObjectType="Organization" /></td></tr>
</table>
<core:SaveControl ID="EditSaveControl" runat="server" />
<asp:PlaceHolder ID="RelatedLists" runat="server">
<asp:Button ID="DeleteContact" runat="server" Text="Delete contact" />
<h3>Addresses</h3>
<customer:RelatedEntityView ID="AddressList" runat="server" RelatedToClassName="Contact" RelatedClassName="Address" />
<h3>Membership account</h3>
<customer:RelatedEntityView ID="MembershipAccountList" runat="server" RelatedToClassName="Contact" RelatedClassName="MembershipAccount" />
<h3>Roles</h3>
<customer:RelatedEntityView ID="RoleAssignmentList" runat="server" RelatedToClassName="Contact" RelatedClassName="RoleAssignment" />
<h3>Credit cards</h3>
<customer:RelatedEntityView ID="CreditCardList" runat="server" RelatedToClassName="Contact" RelatedClassName="CreditCard" />
<h3>Notes</h3>
<customer:RelatedEntityView ID="ContactNoteList" runat="server" RelatedToClassName="Contact" RelatedClassName="ContactNote" />
<h3>Order notes</h3>
<customer:RelatedEntityView ID="OrderNoteList" runat="server" RelatedToClassName="Contact" RelatedClassName="OrderNote" />
<h3>Orders</h3>
<asp:Button ID="NewOrder" runat="server" Text="New order" />
<customer:RelatedEntityView ID="OrderList" runat="server" RelatedToClassName="Contact" RelatedClassName="OrdersAll" />
<h3><asp:HyperLink ID="ShoppingCartsLink" runat="server" Text="Shopping carts" /> | <asp:HyperLink ID="WishListsLink" runat="server" Text="Wish lists" /></h3>
<customer:RelatedEntityView ID="CartList" runat="server" RelatedToClassName="Contact" RelatedClassName="ShoppingCarts" />
</asp:PlaceHolder>
