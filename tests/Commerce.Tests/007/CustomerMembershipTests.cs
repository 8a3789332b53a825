using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Customer.Modules;
using Mediachase.Commerce.Security;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's membership dialogs and commands on a contact's login, through the membership and role
	/// providers the test configuration names (part 010's customer SQL providers on the database stand-in).
	/// </summary>
	[Collection("ServiceLocator")]
	public class CustomerMembershipTests : IDisposable
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		private readonly CommerceDatabaseHost _host;

		public CustomerMembershipTests()
		{
			Part012.WebsiteTests.SetApplicationPaths();
			_host = new CommerceDatabaseHost("ReadWrite");
			UseCustomerProviders();
		}

		/// <summary>
		/// Makes part 010's customer membership and role providers System.Web's, as a web configuration naming them on the
		/// commerce connection string makes them (Mono reads no web configuration outside a hosted application).
		/// </summary>
		internal static void UseCustomerProviders()
		{
			if (Membership.Provider is Mediachase.Commerce.Customers.Profile.Providers.CustomerSqlMembershipProvider)
				return;
			var connection = OrderCommandTests.WithApplicationConfiguration(() => System.Configuration.ConfigurationManager.ConnectionStrings["EcfSqlConnection"]);
			var settings = new System.Collections.Specialized.NameValueCollection { { "applicationName", "ECApplication" }, { "connectionStringName", "LocalSqlServer" },
				{ "enablePasswordReset", "true" }, { "passwordFormat", "Clear" }, { "requiresQuestionAndAnswer", "false" }, { "maxInvalidPasswordAttempts", "3" },
				{ "minRequiredPasswordLength", "6" }, { "minRequiredNonalphanumericCharacters", "0" } };
			var members = new Mediachase.Commerce.Customers.Profile.Providers.CustomerSqlMembershipProvider();
			members.Initialize("CustomerSqlMembershipProvider", settings);
			typeof(SqlMembershipProvider).GetField("connectionString", Members).SetValue(members, connection);
			var memberProviders = new MembershipProviderCollection { members };
			typeof(Membership).GetField("providers", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, memberProviders);
			typeof(Membership).GetField("provider", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, members);

			var roles = new Mediachase.Commerce.Customers.Profile.Providers.CustomerSqlRoleProvider();
			roles.Initialize("CustomerSqlRoleProvider", new System.Collections.Specialized.NameValueCollection { { "applicationName", "ECApplication" }, { "connectionStringName", "LocalSqlServer" } });
			typeof(SqlRoleProvider).GetField("connectionString", Members).SetValue(roles, connection);
			var roleProviders = new RoleProviderCollection { roles };
			typeof(Roles).GetField("config", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Web.Configuration.RoleManagerSection { Enabled = true, DefaultProvider = roles.Name });
			typeof(Roles).GetField("providersCollection", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, roleProviders);
		}

		public void Dispose()
		{
			HttpContext.Current = null;
			_host.Dispose();
		}

		/// <summary>A page of a request with the given query, as the dialog's frame (or the page of the path) opens it.</summary>
		internal static Page Page(string query, string path = "Apps/Shell/Pages/ContentFrame.aspx")
		{
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/" + path, query), new HttpResponse(new StringWriter()));
			var page = new Page();
			typeof(Page).GetField("_context", Members).SetValue(page, HttpContext.Current);
			typeof(Page).GetField("_request", Members).SetValue(page, HttpContext.Current.Request);
			return page;
		}

		/// <summary>The control on the page with the controls its markup declares.</summary>
		internal static T Dialog<T>(Page page) where T : Control, new()
		{
			var dialog = new T { Page = page };
			Fill(dialog);
			return dialog;
		}

		private static void Fill(Control control)
		{
			foreach (var f in control.GetType().GetFields(Members | BindingFlags.DeclaredOnly))
				if (typeof(Control).IsAssignableFrom(f.FieldType) && f.GetValue(control) == null && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(control, Activator.CreateInstance(f.FieldType));
		}

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, Members).GetValue(owner);
		}

		private static void Click(object dialog, string method)
		{
			dialog.GetType().GetMethod(method, Members).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
		}

		private static CustomerContact Contact()
		{
			var contact = CustomerContact.CreateInstance();
			contact.FirstName = "Test";
			contact.LastName = "Login " + Guid.NewGuid().ToString("N");
			return contact.SaveChanges();
		}

		private static string NewName()
		{
			return "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
		}

		private static void EnsureRole(string role)
		{
			if (!Roles.RoleExists(role))
				Roles.CreateRole(role);
		}

		[Fact]
		public void A_login_is_made_for_a_contact_in_the_account_dialog_and_its_password_changed_in_the_password_dialog()
		{
			EnsureRole(AppRoles.RegisteredRole);
			EnsureRole(AppRoles.EveryoneRole);
			var contact = Contact();
			string name = NewName();

			var edit = Dialog<MembershipAccountEdit>(Page("ContactId=" + contact.PrimaryKeyId));
			Field<TextBox>(edit, "UserNameTextBox").Text = name;
			Field<TextBox>(edit, "TbPassword").Text = "first1";
			Field<TextBox>(edit, "tbEmailText").Text = name + "@example.com";
			Field<TextBox>(edit, "tbDescription").Text = "Buyer";
			var approved = Field<Control>(edit, "IsApproved");
			var list = new RadioButtonList();
			list.Items.Add("True");
			list.Items.Add("False");
			approved.GetType().GetField("MySelectList", Members).SetValue(approved, list);
			list.SelectedValue = "True";
			Click(edit, "btnSave_ServerClick");
			Assert.Equal(String.Empty, Field<Label>(edit, "lblErrorInfo").Text);

			MembershipUser user = CustomerContext.Current.GetUserForContactId(contact.PrimaryKeyId.Value);
			Assert.Equal(name, user.UserName);
			Assert.True(user.IsApproved);
			Assert.Equal("Buyer", user.Comment);
			Assert.True(Roles.IsUserInRole(name, AppRoles.RegisteredRole));
			Assert.True(Roles.IsUserInRole(name, AppRoles.EveryoneRole));

			// A second login of that name is refused.
			var again = Dialog<MembershipAccountEdit>(Page("ContactId=" + Contact().PrimaryKeyId));
			Field<TextBox>(again, "UserNameTextBox").Text = name;
			Field<TextBox>(again, "TbPassword").Text = "other1";
			Field<TextBox>(again, "tbEmailText").Text = "x@example.com";
			Click(again, "btnSave_ServerClick");
			Assert.StartsWith("A user already exists", Field<Label>(again, "lblErrorInfo").Text);

			var password = Dialog<MembershipAccountChangePassword>(Page("UserName=" + name));
			Field<TextBox>(password, "TbNewPassword").Text = "second2";
			Click(password, "btnSave_ServerClick");
			Assert.Equal(String.Empty, Field<Label>(password, "lblErrorInfo").Text);
			Assert.True(Membership.ValidateUser(name, "second2"));
			Assert.False(Membership.ValidateUser(name, "first1"));
		}

		[Fact]
		public void A_user_locked_out_by_wrong_passwords_is_unlocked_by_the_contact_command_and_deleted_in_the_account_view()
		{
			var contact = Contact();
			string name = NewName();
			MembershipCreateStatus status;
			Membership.CreateUser(name, "right1", name + "@example.com", null, null, true, out status);
			Assert.Equal(MembershipCreateStatus.Success, status);
			contact.UserId = new MapUserKey().ToTypedString(name);
			contact.SaveChanges();
			for (int i = 0; i < 3; i++)
				Assert.False(Membership.ValidateUser(name, "wrong1"));
			Assert.True(Membership.GetUser(name).IsLockedOut);
			Assert.False(Membership.ValidateUser(name, "right1"));

			var sender = new Control { Page = Page("ObjectId=" + contact.PrimaryKeyId) };
			((ICommand)AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.UnlockUserHandler, Mediachase.Commerce.Manager")).Invoke(sender, null);

			Assert.False(Membership.GetUser(name).IsLockedOut);
			Assert.True(Membership.ValidateUser(name, "right1"));

			// The contact's account view deletes the login, and the contact keeps none.
			var view = Dialog<MembershipAccountView>(Page("ObjectId=" + contact.PrimaryKeyId));
			typeof(MembershipAccountView).GetMethod("btnDeleteAccount_Click", Members).Invoke(view, new object[] { view, EventArgs.Empty });
			Assert.Null(Membership.GetUser(name));
			Assert.Null(CustomerContext.Current.GetUserForContactId(contact.PrimaryKeyId.Value));
		}

		/// <summary>The role dialog of a request with the given query, with the role picked in its role filter, saved as its button saves it.</summary>
		private static string SaveRoleAssignment(string query, string role)
		{
			var dialog = Dialog<RoleAssignmentEdit>(Page(query));
			var filter = Dialog<RoleFilter>(dialog.Page);
			var item = new ComponentArt.Web.UI.ComboBoxItem(role) { Value = role };
			Field<ComponentArt.Web.UI.ComboBox>(filter, "CbxRoleFilter").Items.Add(item);
			Field<ComponentArt.Web.UI.ComboBox>(filter, "CbxRoleFilter").SelectedItem = item;
			dialog.GetType().GetField("uc1SecurityRoleFilter", Members).SetValue(dialog, filter);
			// The check modes as the dialog lists them; no organization is picked (a global role).
			Field<DropDownList>(dialog, "ddlCheckMode").Items.Add(new ListItem("AllowInheritRole", ((int)SecurityCheckMode.AllowInheritRole).ToString()));
			Click(dialog, "btnSave_Click");
			return Field<Label>(dialog, "lblErrorInfo").Text;
		}

		/// <summary>A contact with a login of the given name.</summary>
		private static CustomerContact ContactWithLogin(string name)
		{
			var contact = Contact();
			MembershipCreateStatus status;
			Membership.CreateUser(name, "right1", name + "@example.com", null, null, true, out status);
			Assert.Equal(MembershipCreateStatus.Success, status);
			contact.UserId = new MapUserKey().ToTypedString(name);
			return contact.SaveChanges();
		}

		/// <summary>The row keys of the contact's role assignment list, as the contact view's related list writes them.</summary>
		private static string[] ListedAssignments(CustomerContact contact)
		{
			var list = (System.Collections.Generic.IEnumerable<Mediachase.Commerce.Manager.Apps_Code.Customer.RoleAssignmentInfo>)typeof(RelatedEntityView)
				.GetMethod("GetContactRoleAssignments", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { contact.PrimaryKeyId.Value });
			return list.Select(a => a.RoleAssignId).ToArray();
		}

		[Fact]
		public void A_role_is_assigned_in_the_role_dialog_and_the_edited_assignment_replaces_it()
		{
			string name = NewName();
			var contact = ContactWithLogin(name);
			string clerks = "Clerks" + Guid.NewGuid().ToString("N");
			string buyers = "Buyers" + Guid.NewGuid().ToString("N");
			// The role filter offers the roles there are; another user holds the first one throughout.
			Roles.CreateRole(clerks);
			Roles.CreateRole(buyers);
			string other = NewName();
			MembershipCreateStatus status;
			Membership.CreateUser(other, "right1", other + "@example.com", null, null, true, out status);
			Roles.AddUserToRole(other, clerks);

			Assert.Equal(String.Empty, SaveRoleAssignment("CustomerContactId=" + contact.PrimaryKeyId, clerks));
			Assert.Equal(new[] { clerks }, Roles.GetRolesForUser(name));

			// Edited from the contact's list, the user leaves the old role for the new one.
			string assignment = ListedAssignments(contact).Single();
			Assert.Equal(String.Empty, SaveRoleAssignment("CustomerContactId=" + contact.PrimaryKeyId + "&RoleAssignId=" + HttpUtility.UrlEncode(assignment), buyers));
			Assert.Equal(new[] { buyers }, Roles.GetRolesForUser(name));
			Assert.True(Roles.IsUserInRole(other, clerks));
		}

		[Fact]
		public void Removing_a_contacts_role_assignment_takes_only_its_user_out_of_the_role()
		{
			string name = NewName();
			var contact = ContactWithLogin(name);
			string other = NewName();
			MembershipCreateStatus status;
			Membership.CreateUser(other, "right1", other + "@example.com", null, null, true, out status);
			string role = "Buyers" + Guid.NewGuid().ToString("N");
			Roles.CreateRole(role);
			Roles.AddUsersToRole(new[] { name, other }, role);

			// The assignment selected in the contact's role list.
			string assignment = ListedAssignments(contact).Single();
			Page(null);
			var args = new System.Collections.Generic.Dictionary<string, string> { { "GridId", "grid" }, { "GridSelectedItems", Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString(assignment) + ";" } };
			((ICommand)AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.DeleteSelectedRoleAssignmentHandler, Mediachase.Commerce.Manager")).Invoke(null, new CommandParameters("Delete", args));
			Assert.Empty(Roles.GetRolesForUser(name));
			Assert.True(Roles.IsUserInRole(other, role));
		}
	}
}
