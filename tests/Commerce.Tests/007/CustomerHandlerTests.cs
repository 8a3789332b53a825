using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.DataAbstraction;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's customer command handlers, created by their type names as 008's command
	/// handling starts them, on contacts, organizations and roles of the customer database, for a
	/// user who may manage Business Foundation.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CustomerHandlerTests : IDisposable
	{
		private readonly CommerceDatabaseHost _host;
		private readonly IPrincipal _previous = PrincipalInfo.CurrentPrincipal;

		public CustomerHandlerTests()
		{
			// Under Mono a config section first read after System.Web has started its configuration comes back
			// broken, so the section that start-up reads is read first; the application roles are read once,
			// while this start-up's services stand.
			try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
			Part012.WebsiteTests.SetApplicationPaths();
			_host = new CommerceDatabaseHost("ReadWrite");
			_ = AppRoles.AdminRole;
			ServiceLocator.Current.GetInstance<PermissionRepository>().SavePermissionsAsync(CorePermissions.CoreBusinessFoundation, new[] { new SecurityEntity("Admins", SecurityEntityType.Role) }).Wait();
			PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
		}

		public void Dispose()
		{
			PrincipalInfo.CurrentPrincipal = _previous;
			HttpContext.Current = null;
			_host.Dispose();
		}

		private static void Request(string checkedItems)
		{
			HttpRequest request = new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "");
			HttpContext.Current = new HttpContext(request, new HttpResponse(new StringWriter()));
			if (checkedItems != null)
			{
				// The grid's checked rows as the page posts them (System.Web reads a posted form only from a hosted request).
				System.Reflection.FieldInfo field = typeof(HttpRequest).GetField("form", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				System.Collections.Specialized.NameValueCollection posted = (System.Collections.Specialized.NameValueCollection)Activator.CreateInstance(field.FieldType, true);
				posted.Add("grid_checkedItems", checkedItems);
				field.SetValue(request, posted);
			}
		}

		private static ICommand Handler(string typeName)
		{
			return (ICommand)AssemblyUtil.LoadObject(typeName + ", Mediachase.Commerce.Manager");
		}

		private static CommandParameters Parameters(params string[] pairs)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			for (int i = 0; i < pairs.Length; i += 2)
				args.Add(pairs[i], pairs[i + 1]);
			return new CommandParameters("Delete", args);
		}

		private static CustomerContact Contact(string lastName, Organization organization)
		{
			var contact = CustomerContact.CreateInstance();
			contact.FirstName = "Test";
			contact.LastName = lastName;
			if (organization != null)
				contact.OwnerId = organization.PrimaryKeyId;
			var address = CustomerAddress.CreateInstance();
			address.Name = "Home";
			address.City = "Oslo";
			address.CountryCode = "NOR";
			contact.AddContactAddress(address);
			contact = contact.SaveChanges();
			contact.PreferredBillingAddress = CustomerContext.Current.GetContactAddresses(contact).Single();
			return contact.SaveChanges();
		}

		private static bool Exists(CustomerContact contact)
		{
			return CustomerContext.Current.GetContactById((Guid)contact.PrimaryKeyId.Value) != null;
		}

		[Fact]
		public void Selected_contacts_are_deleted_only_with_the_business_foundation_permission()
		{
			var anna = Contact("Anna", null);
			var bob = Contact("Bob", null);
			var carl = Contact("Carl", null);

			Request(bob.PrimaryKeyId + "::Contact;" + carl.PrimaryKeyId + "::Contact");
			PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("bob"), new string[0]);
			Assert.Throws<AccessDeniedException>(() => Handler("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.DeleteSelectedContactHandler").Invoke(new CommandManager(), Parameters("GridId", "grid")));
			Assert.True(Exists(bob));

			PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
			CommandManager sender = new CommandManager();
			Handler("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.DeleteSelectedContactHandler").Invoke(sender, Parameters("GridId", "grid"));
			Assert.False(Exists(bob));
			Assert.False(Exists(carl));
			Assert.True(Exists(anna));
			Assert.True(String.IsNullOrEmpty(sender.InfoMessage));
			Assert.True(CHelper.NeedToDataBind());
		}

		[Fact]
		public void Selected_organizations_are_deleted_alone_or_with_their_contacts()
		{
			var alone = Organization.CreateInstance();
			alone.Name = "Alone";
			alone = alone.SaveChanges();
			var whole = Organization.CreateInstance();
			whole.Name = "Whole";
			whole = whole.SaveChanges();
			var dora = Contact("Dora", alone);
			var erik = Contact("Erik", whole);

			Request(alone.PrimaryKeyId + "::Organization");
			CommandManager sender = new CommandManager();
			Handler("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.DeleteSelectedOrgHandler").Invoke(sender, Parameters("GridId", "grid", "DeleteType", "0"));
			Assert.Null(CustomerContext.Current.GetOrganizationById(alone.PrimaryKeyId.Value));
			Assert.True(Exists(dora));

			Request(whole.PrimaryKeyId + "::Organization");
			Handler("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.DeleteSelectedOrgHandler").Invoke(sender, Parameters("GridId", "grid", "DeleteType", "1"));
			Assert.Null(CustomerContext.Current.GetOrganizationById(whole.PrimaryKeyId.Value));
			Assert.False(Exists(erik));
			Assert.True(String.IsNullOrEmpty(sender.InfoMessage));
		}

		[Fact]
		public void A_contact_opened_in_its_page_is_deleted_and_the_page_goes_back_to_the_list()
		{
			var fay = Contact("Fay", null);
			Request(null);
			CHelper.AddToContext("ObjectId", fay.PrimaryKeyId.Value);
			CommandManager sender = new CommandManager();
			// The page that hosts the command; built without its constructor, which reads the web configuration.
			var page = (System.Web.UI.Page)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(System.Web.UI.Page));
			typeof(System.Web.UI.Page).GetField("_context", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(page, HttpContext.Current);
			typeof(System.Web.UI.Page).GetField("_response", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(page, HttpContext.Current.Response);
			sender.Page = page;
			try
			{
				Handler("Mediachase.Ibn.Web.UI.Customer.CommandHandlers.DeleteContactHandler").Invoke(sender, Parameters());
			}
			catch (System.Threading.ThreadAbortException)
			{
				System.Threading.Thread.ResetAbort();
			}
			Assert.False(Exists(fay));
			Assert.EndsWith("ContentFrame.aspx?_a=&_v=Contact-List", HttpContext.Current.Response.RedirectLocation);
		}

		[Fact]
		public void Selected_roles_are_deleted_but_the_administrators_role_stops_the_rest()
		{
			var roles = SecurityContext.Current.SecurityManagerInstance;
			string clerks = "Clerks" + Guid.NewGuid().ToString("N");
			string viewers = "Viewers" + Guid.NewGuid().ToString("N");
			roles.CreateRole(clerks, new[] { new SecurityPermission("order:mng:view") });
			roles.CreateRole(viewers, new[] { new SecurityPermission("order:mng:view") });

			Request(null);
			Handler("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.RoleDeleteHandler").Invoke(new CommandManager(), Parameters("GridCommand", "true", "primaryKeyId", clerks));
			Assert.Null(roles.GetRoleByName(clerks));

			Handler("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.RoleDeleteHandler").Invoke(new CommandManager(), Parameters("GridId", "lv", "GridSelectedItems", AppRoles.AdminRole + ";" + viewers + ";"));
			Assert.NotNull(roles.GetRoleByName(viewers));
		}
	}
}
