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

		/// <summary>The address dialog of a request with the given query, with the controls of its markup, saved as its button saves it.</summary>
		private static void SaveAddress(string query, string name, string city)
		{
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Customer/Modules/AddressEdit.ascx", query), new HttpResponse(new StringWriter()));
			var page = new System.Web.UI.Page();
			typeof(System.Web.UI.Page).GetField("_context", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(page, HttpContext.Current);
			typeof(System.Web.UI.Page).GetField("_request", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(page, HttpContext.Current.Request);
			var dialog = new Mediachase.Commerce.Manager.Apps.Customer.Modules.AddressEdit { Page = page };
			foreach (var f in dialog.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				if (typeof(System.Web.UI.Control).IsAssignableFrom(f.FieldType))
					f.SetValue(dialog, Activator.CreateInstance(f.FieldType));
			// The address-type grid as the markup declares it: the type's id, and a check box.
			var types = (System.Web.UI.WebControls.DataGrid)dialog.GetType().GetField("grdMain", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
			types.AutoGenerateColumns = false;
			types.Columns.Add(new System.Web.UI.WebControls.BoundColumn { DataField = "Id" });
			types.Columns.Add(new System.Web.UI.WebControls.TemplateColumn { ItemTemplate = new CheckBoxTemplate() });
			// The country list is left out while the dictionaries bind (the stand-in has no country procedures yet).
			var countryField = dialog.GetType().GetField("CountryList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			var countries = (System.Web.UI.WebControls.DropDownList)countryField.GetValue(dialog);
			countryField.SetValue(dialog, null);
			dialog.GetType().GetMethod("BindDictionaries", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(dialog, null);
			countryField.SetValue(dialog, countries);
			countries.Items.Add("NOR");
			countries.SelectedValue = "NOR";
			((System.Web.UI.WebControls.CheckBox)types.Items[0].Cells[1].Controls[0]).Checked = true;
			void Text(string field, string value) => ((System.Web.UI.WebControls.TextBox)dialog.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog)).Text = value;
			Text("NameText", name);
			Text("CityText", city);
			Text("Line1Text", "Storgata 1");
			Text("StateText", String.Empty);
			dialog.GetType().GetMethod("SaveButton_ServerClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
		}

		[Fact]
		public void Addresses_are_created_and_edited_in_the_address_dialog_and_checked_addresses_and_credit_cards_are_deleted()
		{
			var contact = Contact("Dahl " + Guid.NewGuid().ToString("N"), null);
			SaveAddress("ContactId=" + contact.PrimaryKeyId, "Work", "Bergen");
			var work = CustomerContext.Current.GetContactAddresses(contact).Single(a => a.Name == "Work");
			Assert.Equal("Bergen", work.City);
			Assert.Equal("NOR", work.CountryCode);

			// Opened on an existing address the dialog changes it, and keeps its contact.
			SaveAddress("ObjectId=" + work.PrimaryKeyId, "Work", "Tromsø");
			Assert.Equal(new[] { "Oslo", "Tromsø" }, CustomerContext.Current.GetContactAddresses(contact).Select(a => a.City).OrderBy(c => c).ToArray());

			foreach (var number in new[] { "4111111111111111", "5555555555554444" })
			{
				var card = CreditCard.CreateInstance();
				card.CreditCardNumber = number;
				card.LastFourDigits = number.Substring(12);
				card.CardType = (int)CreditCard.eCreditCardType.Visa;
				card.ExpirationMonth = 12;
				card.ExpirationYear = 2030;
				contact.AddCreditCard(card);
			}
			contact = contact.SaveChanges();
			var cards = CustomerContext.Current.GetContactCreditCards(contact).ToArray();
			Assert.Equal(2, cards.Length);

			Request(null);
			Handler("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.DeleteSelectedCreditCardHandler").Invoke(null, Parameters("GridId", "grid", "GridSelectedItems", cards[0].PrimaryKeyId + ";"));
			Assert.Equal(cards[1].PrimaryKeyId, CustomerContext.Current.GetContactCreditCards(contact).Single().PrimaryKeyId);

			var addresses = CustomerContext.Current.GetContactAddresses(contact).ToArray();
			Handler("Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers.DeleteSelectedAddressHandler").Invoke(null, Parameters("GridId", "grid", "GridSelectedItems", String.Join(";", addresses.Select(a => a.PrimaryKeyId.ToString())) + ";"));
			Assert.Empty(CustomerContext.Current.GetContactAddresses(contact));
		}

		private sealed class CheckBoxTemplate : System.Web.UI.ITemplate
		{
			public void InstantiateIn(System.Web.UI.Control container)
			{
				container.Controls.Add(new System.Web.UI.WebControls.CheckBox());
			}
		}
	}
}
